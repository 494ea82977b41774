// Stand-in for the game (RoR2) and its generated hooks (On.RoR2): makes two bodies and runs the catalogs' inits.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public enum SurvivorIndex { Commando, Huntress }

    public class SurvivorDef { public GameObject bodyPrefab; }

    public static class SurvivorCatalog
    {
        private static SurvivorDef[] survivorDefs;
        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex) => survivorDefs[(int)survivorIndex];

        public static void Init() =>
            On.RoR2.SurvivorCatalog.Run(() => survivorDefs = BodyCatalog.bodyPrefabs.Select(body => new SurvivorDef { bodyPrefab = body }).ToArray());
    }

    public static class BodyCatalog
    {
        internal static GameObject[] bodyPrefabs; // one a survivor, in SurvivorIndex order
        private static SkinDef[][] skins;
        public static int FindBodyIndex(GameObject bodyPrefab) => Array.IndexOf(bodyPrefabs, bodyPrefab);

        public static void Init()
        {
            var commandoMaterial = new Material { name = "matCommando" };
            commandoMaterial.SetTexture("_MainTex", new Texture { name = "texCommando" });
            var commando = new GameObject { name = "CommandoBody" };
            commando.components.Add(new CharacterModel { baseRendererInfos = new[] { new CharacterModel.RendererInfo { defaultMaterial = commandoMaterial } } });
            var huntress = new GameObject { name = "HuntressBody" };
            huntress.components.AddRange(Enumerable.Range(0, 12).Select(i => new Renderer { name = "HuntressRenderer" + i }));
            huntress.components.Add(new ModelSkinController { gameObject = huntress, skins = new[] { new SkinDef { name = "skinHuntressDefault" } } });
            // Only these two fixed bodies are registered, one for each SurvivorIndex value,
            // whereas the game's body catalog holds every character body.
            bodyPrefabs = new[] { commando, huntress };
            foreach (var body in bodyPrefabs)
                Resources.assets["Prefabs/CharacterBodies/" + body.name] = body;
            skins = bodyPrefabs.Select(body => body.GetComponentInChildren<ModelSkinController>()?.skins ?? new SkinDef[0]).ToArray();
        }
    }

    public class SkinDef : UnityEngine.Object
    {
        public Sprite icon;
        public SkinDef[] baseSkins;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;
        public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }
        public struct GameObjectActivation { }
        public struct ProjectileGhostReplacement { }
        public struct MinionSkinReplacement { }
    }

    public class ModelSkinController : MonoBehaviour { public SkinDef[] skins; }

    public class CharacterModel : MonoBehaviour
    {
        public RendererInfo[] baseRendererInfos;
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }
}

namespace RoR2.Skills { public class SkillDef { } }

namespace RoR2.UI { public class HUD { } }

namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public static event Action<Action> Init;

        // Each hook is handed the next as orig: the game's own init innermost, the last hook added outermost.
        internal static void Run(Action gameInit) =>
            (Init?.GetInvocationList() ?? new Delegate[0]).Cast<Action<Action>>().Aggregate(gameInit, (next, hook) => () => hook(next))();
    }
}
