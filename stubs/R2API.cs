// Stand-in for the modding API (R2API): the members that the plugin uses.
using System;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace R2API
{
    public static class PrefabAPI { }
    public static class SurvivorAPI { }
    public static class ResourcesAPI { }

    public class AssetBundleResourcesProvider { public AssetBundleResourcesProvider(string prefix, AssetBundle bundle) { } }

    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken, UnlockableName, Name;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
        }

        /// <summary>
        /// Copies only name, icon, base skins, renderer infos and mesh replacements, dropping the
        /// token, unlockable name, root object and other replacements that R2API's version sets.
        /// </summary>
        public static SkinDef CreateNewSkinDef(SkinDefInfo info) => new SkinDef
        {
            name = info.Name, icon = info.Icon, baseSkins = info.BaseSkins, rendererInfos = info.RendererInfos, meshReplacements = info.MeshReplacements
        };
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency : Attribute { public R2APISubmoduleDependency(params string[] submodules) { } }

    public static class Reflection
    {
        private const BindingFlags PrivateStatic = BindingFlags.Static | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(Type type, string name) => (T)type.GetField(name, PrivateStatic).GetValue(null);
        public static void SetFieldValue(Type type, string name, object value) => type.GetField(name, PrivateStatic).SetValue(null, value);
    }
}
