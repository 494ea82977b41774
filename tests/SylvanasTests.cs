/*
 * Runs the example program once in the static constructor, with console output captured in a
 * shared writer, and checks what it printed and the static state it left. One test checks that a
 * further Awake keeps the loaded bundle; the other compares the printed Huntress skins and
 * inspects the added skin and Commando's material.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using R2API.Utils;
using RoR2;
using UnityEngine;
using Xunit;

// The state is static: the example runs once; the tests read what it left and printed.
public class SylvanasTests
{
    private static readonly StringWriter output = new StringWriter();

    static SylvanasTests()
    {
        Console.SetOut(output);
        Assembly.Load("example").EntryPoint.Invoke(null, new object[] { new string[0] });
    }

    [Fact]
    public void SecondAwakeKeepsTheLoadedBundle()
    {
        var bundle = Sylvanas.Sylvanas.MainAssetBundle;
        Assert.NotNull(bundle);
        typeof(Sylvanas.Sylvanas).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Sylvanas.Sylvanas(), null);
        Assert.Same(bundle, Sylvanas.Sylvanas.MainAssetBundle);
    }

    [Fact]
    public void SurvivorCatalogInitAddsSylvanasAsHuntressLastSkin()
    {
        Assert.Equal(@"skinHuntressDefault
Sylvanas
  HuntressRenderer1: matCommando, _MainTex SylvanasDiffuse, ignoreOverlays False
  HuntressRenderer10: matCommando, _MainTex SylvanasDiffuse, ignoreOverlays False
  HuntressRenderer0: InvMat, _MainTex , ignoreOverlays True
  HuntressRenderer11: matCommando, _MainTex SylvanasDiffuse, ignoreOverlays False
  HuntressRenderer1: mesh SylvanasBow
  HuntressRenderer10: mesh Sylvanas
  HuntressRenderer11: mesh CloakMesh
", output.ToString());
        var huntress = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Huntress).bodyPrefab;
        var skins = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins")[BodyCatalog.FindBodyIndex(huntress)];
        // The added skin's only base skin is the Huntress default skin object itself.
        Assert.Same(skins[0], skins[1].baseSkins.Single());
        var commando = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>();
        // Material.Copy duplicates the property dictionary, so the matCommando material printed
        // with SylvanasDiffuse left Commando's own texture unchanged.
        Assert.Equal("texCommando", commando.baseRendererInfos[0].defaultMaterial.GetTexture("_MainTex").name);
    }
}
