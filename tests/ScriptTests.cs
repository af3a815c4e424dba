/*
 * Checks the crystal controller's spawn cycle for each genType, the culling collider's switching
 * of the effect, and the particle resetter, using the Level builders and the stub frame loop. Each
 * test builds fresh objects in the shared static scene. Dispose deactivates the named leftovers
 * afterwards, so that GameObject.Find, which returns the first active match, reaches the next
 * test's objects instead of older ones.
 */
using System;
using UnityEngine;
using Xunit;
using static DHCrystalEffectController.MasterSoulType;
using static Level;
using GenType = DHCrystalEffectController.MasterSoulType;

// One class, so that no two tests run at once in the shared scene.
public class ScriptTests : IDisposable
{
    static Vector3 Appear => GameObject.Find("CrystalAppearEffect").transform.position;

    static Vector3? Shown(string name) => GameObject.Find(name + "(Clone)")?.transform.position;

    /// <summary>
    /// genType is set while the host is still inactive, so Awake and OnEnable already see it. The
    /// 0.1 s frame then runs Start.
    /// </summary>
    static GameObject Loaded(GenType genType, bool withCrystal = true)
    {
        var controller = Crystal();
        controller.genType = genType;
        if (!withCrystal)
            controller.crystalPrefab = null;
        controller.gameObject.SetActive(true);
        Player.Frame(0.1f);
        return controller.gameObject;
    }

    /// <summary>
    /// Runs two frames, 0.25 s and then 3.1 s, so that coroutines waiting up to 3.35 s after the
    /// death message resume.
    /// </summary>
    static void Die(GameObject host)
    {
        host.SendMessage("OnCrystalDeath");
        Player.Frame(0.25f);
        Player.Frame(3.1f);
    }

    public void Dispose()
    {
        // Deactivating also drops these objects' coroutines from Player, so none of them resumes
        // during a later test.
        foreach (var name in new[] { "CrystalAppearEffect", "CrystalController", "Crystal(Clone)", "ReadyEffect(Clone)", "StartEffect(Clone)" })
            GameObject.Find(name)?.SetActive(false);
    }

    [Fact]
    public void OrderGenCyclesThroughTheSpawnPoints()
    {
        var host = Loaded(OrderGen);
        Assert.Equal(points[1], Appear);
        host.SendMessage("SpawnCrystal");
        // These are the expected offsets from the second point (20, 0, 10): the crystal sits 1.3
        // above it and the ready effect 0.7 above it.
        Assert.Equal((new Vector3(20, 1.3f, 10), new Vector3(20, 0.7f, 10)), (Shown("Crystal"), Shown("ReadyEffect")));
        host.SendMessage("OnCrystalDeath");
        Assert.Equal((null, points[1]), (Shown("ReadyEffect"), Shown("StartEffect")));
        Player.Frame(0.25f);
        Assert.Equal((null, points[1]), (Shown("Crystal"), Shown("StartEffect")));
        Player.Frame(3.1f);
        // After the full 3.35 s nothing is left showing, and the appear effect has moved to the
        // third point. The next death wraps around to the first point.
        Assert.Equal((null, null, null, points[2]), (Shown("Crystal"), Shown("ReadyEffect"), Shown("StartEffect"), Appear));
        host.SendMessage("SpawnCrystal");
        Assert.Equal(new Vector3(30, 1.3f, 15), Shown("Crystal"));
        Die(host);
        Assert.Equal(points[0], Appear);
    }

    [Theory]
    [InlineData(FixGen)]
    [InlineData(Invalid)]
    public void FixGenKeepsTheOriginUntilTheFirstDeath(GenType genType)
    {
        var host = Loaded(genType);
        host.SendMessage("SpawnCrystal");
        // Before any death, the crystal sits 1.3 above the origin, where the appear effect was
        // created.
        Assert.Equal((new Vector3(0, 1.3f, 0), Vector3.zero), (Shown("Crystal"), Appear));
        Die(host);
        Assert.Equal(points[0], Appear);
    }

    [Fact]
    public void RandomGenLandsOnOneOfTheSpawnPoints()
    {
        Loaded(RandomGen);
        Assert.Contains(Appear, points);
    }

    [Fact]
    public void AMissingPrefabDisablesTheController()
    {
        var host = Loaded(OrderGen, withCrystal: false);
        // SendMessage still reaches a disabled behaviour, so the asserts after these messages show
        // that the handlers leave the scene unchanged.
        Assert.False(((Behaviour)host.GetComponent(typeof(DHCrystalEffectController))).enabled);
        host.SendMessage("SpawnCrystal");
        Die(host);
        Assert.Equal((Vector3.zero, null), (Appear, Shown("ReadyEffect")));
    }

    [Fact]
    public void CullingRunsTheEffectOnlyWhileTheCameraOverlapsIt()
    {
        var xffect = CulledEffect();
        var effect = xffect.gameObject;
        var sphere = (SphereCollider)effect.GetComponent(typeof(SphereCollider));
        Assert.Equal((8, true, 1f), (effect.layer, sphere.isTrigger, sphere.radius));
        Player.Frame(0.1f);
        Assert.False(xffect.enabled);
        effect.SendMessage("OnTriggerEnter");
        Assert.True(xffect.enabled);
        effect.SendMessage("OnTriggerExit");
        Assert.False(xffect.enabled);
    }

    [Fact]
    public void AnEnterBeforeTheDelayKeepsTheEffectOn()
    {
        var xffect = CulledEffect();
        // The enter arrives before the frame that switches the effect off in the culling test, and
        // here that frame leaves the effect on.
        xffect.gameObject.SendMessage("OnTriggerEnter");
        Player.Frame(0.1f);
        Assert.True(xffect.enabled);
    }

    [Fact]
    public void ActivatingAgainClearsTheParticles()
    {
        var particles = Particles();
        particles.gameObject.SetActive(false);
        particles.gameObject.SetActive(true);
        Assert.Equal(0, particles.particleCount);
        // With no system set, OnEnable fails nothing.
        new GameObject("Empty").AddComponent<DHParticleResetter>();
    }
}
