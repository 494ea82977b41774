// The host's part: the loader makes the plugin, Unity calls its Awake, the game starts its catalogs.
using System;
using System.Reflection;
using R2API.Utils;
using RoR2;

// Awake is non-public, so reflection runs it on a new plugin instance, as the loader would, before
// either catalog starts.
typeof(Sylvanas.Sylvanas).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Sylvanas.Sylvanas(), null);
BodyCatalog.Init();
// Must follow BodyCatalog.Init, because the survivor defs are built from the body prefabs that it
// fills in.
SurvivorCatalog.Init();

var huntress = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Huntress).bodyPrefab;
// The per-body skins array is private, so it is read by reflection and indexed by the Huntress
// body's position.
foreach (var skin in Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins")[BodyCatalog.FindBodyIndex(huntress)])
{
    Console.WriteLine(skin.name);
    // A null array, as on the default skin, prints nothing.
    foreach (var info in skin.rendererInfos ?? [])
        Console.WriteLine($"  {info.renderer.name}: {info.defaultMaterial.name}, _MainTex {info.defaultMaterial.GetTexture("_MainTex")?.name}, ignoreOverlays {info.ignoreOverlays}");
    foreach (var replacement in skin.meshReplacements ?? [])
        Console.WriteLine($"  {replacement.renderer.name}: mesh {replacement.mesh.name}");
}
