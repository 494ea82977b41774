/*
 * Adds an extra skin to the Huntress survivor in Risk of Rain 2, built from meshes, textures and
 * an icon in an asset bundle embedded in this assembly. Awake loads the bundle into static fields
 * and hooks SurvivorCatalog.Init, so AddSylvanas runs only after the game has built its survivor
 * list. AddSylvanas builds a material and a SkinDef, appends the SkinDef to the Huntress model's
 * skin array, and copies that array into BodyCatalog's per-body skin table through reflection.
 */
using System.Reflection;
using System;
using RoR2;
using R2API;
using R2API.Utils;
using BepInEx;
using UnityEngine;
using RoR2.Skills;
using RoR2.UI;

namespace Sylvanas
{
    /// <summary>
    /// BepInEx loads this plugin after R2API, and R2API enables the submodules listed on the next
    /// lines, including LoadoutAPI, which AddSylvanas uses.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.Garterio.Sylvanas", "Sylvanas", "1.2.0")]
	[R2APISubmoduleDependency(nameof(PrefabAPI), nameof(LoadoutAPI), nameof(SurvivorAPI), nameof(ResourcesAPI))]
    public class Sylvanas : BaseUnityPlugin
    {
        /// <summary>
        /// This field is static and shared with AddSylvanas, which reads every mesh, texture,
        /// sprite and material from it.
        /// </summary>
        public static AssetBundle MainAssetBundle = null;
        public static AssetBundleResourcesProvider Provider;
        
        private void Awake()
        {
            // Because the bundle is stored in a static field, this check keeps it from being
            // loaded twice if Awake runs again.
            if (MainAssetBundle == null)
            {
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Sylvanas.sylv"))
                {
                    MainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                    Provider = new AssetBundleResourcesProvider("@Sylvanas", MainAssetBundle);
                }
            }
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                // The original Init must run first so that GetSurvivorDef can return the Huntress
                // entry.
                orig();
                AddSylvanas();
            };
        }

        private void AddSylvanas()
        {
            SurvivorDef survivorDef = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Huntress);
            GameObject bodyPrefab = survivorDef.bodyPrefab;

            // The true argument also collects inactive children. Indices 0, 1, 10 and 11 below
            // depend on the order of this hierarchy in the Huntress prefab.
            Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
            ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();
            GameObject skinObject = modelSkinController.gameObject;

            // Instantiate copies Commando's first renderer material, so the shader values set
            // below do not change Commando's own material.
            Material commandoMaterial = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);

            commandoMaterial.SetColor("_Color", Color.white);
            // The texture maps of the bundle's "SylvanasMat" are copied into the properties this
            // copied material's shader reads.
            commandoMaterial.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("SylvanasMat").GetTexture("_MainTex"));
            commandoMaterial.SetColor("_EmColor", Color.white);
            commandoMaterial.SetFloat("_EmPower", 0);
            commandoMaterial.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("SylvanasMat").GetTexture("_EmissionMap"));
            commandoMaterial.SetFloat("_NormalStrength", 1);
            commandoMaterial.SetTexture("_NormalTex", MainAssetBundle.LoadAsset<Material>("SylvanasMat").GetTexture("_BumpMap"));

            // BaseSkins makes the Huntress default skin the base layer, so anything not overridden
            // here comes from it.
            var newSkinInfo = new LoadoutAPI.SkinDefInfo()
            {
                Icon = MainAssetBundle.LoadAsset<Sprite>("icon"),

                Name = "Sylvanas",
                NameToken = "Sylvanas",

                RootObject = skinObject,

                BaseSkins = new SkinDef[] { modelSkinController.skins[0] },

                UnlockableName = "",

                GameObjectActivations = new SkinDef.GameObjectActivation[]
                { },

                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo()
                    {
                        // Every RendererInfo index here must match a renderer in MeshReplacements.
                        // Renderer 0 keeps its own mesh but gets "InvMat", and ignoreOverlays
                        // stops overlays being drawn on it.
                        defaultMaterial = commandoMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[1]
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = commandoMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[10]
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = MainAssetBundle.LoadAsset<Material>("InvMat"),
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = true,
                        renderer=renderers[0]
                    },
                    new CharacterModel.RendererInfo()
                    {
                        defaultMaterial = commandoMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer=renderers[11]
                    }
                },

                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement(){
                        mesh = MainAssetBundle.LoadAsset<Mesh>("SylvanasBow"),
                        renderer=renderers[1]
                    },
                    new SkinDef.MeshReplacement(){
                        mesh = MainAssetBundle.LoadAsset<Mesh>("Sylvanas"),
                        renderer=renderers[10]
                    },
                    new SkinDef.MeshReplacement(){
                        mesh = MainAssetBundle.LoadAsset<Mesh>("CloakMesh"),
                        renderer=renderers[11]
                    }
                },

                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                { },

                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                { }
            };
            // Array.Resize allocates a new array with one more slot. For example, 2 skins become
            // an array of length 3, and the new skin goes at index 2.
            Array.Resize(ref modelSkinController.skins, modelSkinController.skins.Length + 1);
            modelSkinController.skins[modelSkinController.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(newSkinInfo);

            // Resize replaced the controller's array, so BodyCatalog's private "skins" table still
            // points to the old, shorter array until the Huntress entry is replaced here.
            SkinDef[][] skinDefs = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefs[BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            Reflection.SetFieldValue(typeof(BodyCatalog), "skins", skinDefs);
        }

    }
}
