/*
 * Runs the crystal controller, the culling collider and the particle resetter by hand on the stub
 * engine, and prints the scene after each step. The objects come from Level, which the tests
 * share. They all live in one static scene and run on one Player clock, so each Player.Frame call
 * advances time for everything built so far.
 */
using System;
using UnityEngine;

// Does the host's part on the engine stand-in. The first argument is the genType.
var controller = Level.Crystal();
// Enum.Parse is case-sensitive and throws ArgumentException for a name the enum lacks. With no
// argument, the controller keeps its initial genType.
if (args.Length > 0)
    controller.genType = Enum.Parse<DHCrystalEffectController.MasterSoulType>(args[0]);
var host = controller.gameObject;
// Activating the host runs Awake and then OnEnable on the controller. AddComponent on the inactive
// host ran neither.
host.SetActive(true);
Player.Frame(0.1f);
Show("activated");
for (int cycle = 0; cycle < 3; cycle++)
{
    host.SendMessage("SpawnCrystal");
    Show("SpawnCrystal");
    host.SendMessage("OnCrystalDeath");
    Show("OnCrystalDeath");
    // Each cycle spans 3.35 s. A coroutine that waits on WaitForSeconds resumes in the first frame
    // whose running total reaches its time.
    Player.Frame(0.25f);
    Show("0.25 s on");
    Player.Frame(3.1f);
    Show("3.35 s on");
}

var xffect = Level.CulledEffect();
var effect = xffect.gameObject;
// The string lookup matches the exact class name. A null result here would fail on the next line
// with a NullReferenceException.
var sphere = (SphereCollider)xffect.GetComponent("SphereCollider");
Console.WriteLine($"culling: layer {effect.layer}, isTrigger {sphere.isTrigger}, radius {sphere.radius}");
Player.Frame(0.1f);
Console.Write($"enabled 0.1 s on: {xffect.enabled}");
effect.SendMessage("OnTriggerEnter");
Console.Write($", OnTriggerEnter: {xffect.enabled}");
effect.SendMessage("OnTriggerExit");
Console.WriteLine($", OnTriggerExit: {xffect.enabled}");

var particles = Level.Particles();
Console.Write($"particles: {particles.particleCount}");
// Deactivating calls OnDisable on the enabled behaviours. Activating again calls only OnEnable,
// because Awake runs once per behaviour.
particles.gameObject.SetActive(false);
particles.gameObject.SetActive(true);
Console.WriteLine($", activated again: {particles.particleCount}");

void Show(string step)
{
    // Find skips inactive objects, so a deactivated clone and a name never created both print as
    // hidden. When several active objects share a name, the earliest one is shown.
    foreach (var name in new[] { "Crystal(Clone)", "ReadyEffect(Clone)", "StartEffect(Clone)", "CrystalAppearEffect" })
        step += $", {name} {GameObject.Find(name)?.transform.position.ToString() ?? "hidden"}";
    Console.WriteLine(step);
}

// What a level would hold, with blank objects for the art.
public static class Level
{
    public static readonly Vector3[] points = { new Vector3(10, 0, 5), new Vector3(20, 0, 10), new Vector3(30, 0, 15) };

    // Left inactive, so that its fields are set before it loads.
    public static DHCrystalEffectController Crystal()
    {
        // Left active so that Show and the tests can find it by name and read its position.
        new GameObject("CrystalAppearEffect");
        var host = new GameObject("CrystalController");
        host.SetActive(false);
        var controller = host.AddComponent<DHCrystalEffectController>();
        controller.crystalPrefab = new GameObject("Crystal");
        controller.readyEffectPrefab = new GameObject("ReadyEffect");
        controller.startEffectPrefab = new GameObject("StartEffect");
        controller.contSpawnMasterSoulPosition = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            controller.contSpawnMasterSoulPosition[i] = new GameObject("SpawnPoint" + i).transform;
            controller.contSpawnMasterSoulPosition[i].position = points[i];
        }
        return controller;
    }

    // One frame on, so that Start has run.
    public static XffectComponent CulledEffect()
    {
        var effect = new GameObject("Effect");
        var xffect = effect.AddComponent<XffectComponent>();
        effect.AddComponent<DHCullingCollider>();
        Player.Frame(0.05f);
        return xffect;
    }

    public static ParticleSystem Particles()
    {
        var particles = new GameObject("Particles");
        var resetter = particles.AddComponent<DHParticleResetter>();
        resetter.ps = particles.AddComponent<ParticleSystem>();
        resetter.ps.particleCount = 50;
        return resetter.ps;
    }
}
