/*
 * Drives the CoverShooter scripts through the simulated engine: each test builds objects,
 * registers tagged prefabs, advances Engine.Frame on the simulated clock, then checks the scene
 * list, positions, shader names or active flags. Each test measures time from its own start,
 * because a scene load clears objects but leaves Engine.Time running. Prefabs carry their path as
 * their tag, and Instantiate copies the tag, so their clones can be found with
 * FindGameObjectWithTag.
 */
using System.Collections.Generic;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static, so every test sits in this one class and runs one at a time.
public class JobTests
{
    /// <summary>
    /// Clears every object not marked kept before each test; objects that an earlier test kept stay
    /// in the scene.
    /// </summary>
    public JobTests() => SceneManager.LoadScene("Test");

    static void Prefab(string path) => Resources.Add(path, new GameObject(path) { tag = path });

    [Fact]
    public void BombIsPushedForwardFlashesFiveTimesAndExplodesWhereItLies()
    {
        Prefab("Bombs/BombExplosion");
        var bomb = new GameObject("Bomb");
        // The quaternion (0, 0.7071, 0, 0.7071) is a 90° turn about y, and Transform.forward gives
        // (2·0.5, 0, 1 − 2·0.5) = (1, 0, 0).
        bomb.transform.rotation = new Quaternion { y = 0.7071068f, w = 0.7071068f }; // facing +x
        var body = bomb.AddComponent<Rigidbody>();
        var material = bomb.AddComponent<Renderer>().material;
        bomb.AddComponent<Bomb>();
        var flashes = new List<(double time, string shader)>();
        // Steps 0.05 s at a time and records the time and shader name at each change, until ten
        // changes or 9 s.
        for (var start = Engine.Time; flashes.Count < 10 && Engine.Time < start + 9; Engine.Frame(0.05f))
            if (material.shader?.name != flashes.LastOrDefault().shader) flashes.Add((Engine.Time - start, material.shader.name));

        // AddForce adds force × 0.02 to velocity, so dividing by 0.02 turns the velocity back into
        // the total force applied.
        Assert.InRange(body.velocity.x / 0.02f, 50, 124.01f);
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i % 2 == 0 ? "Scanline Highlight/Diffuse" : "Standard"), flashes.Select(f => f.shader));
        Assert.Contains(System.Math.Round(flashes[0].time, 2), new[] { 1.05, 2.05 });
        // Ten changes span nine intervals, which must add up to 2.85 s to two decimals.
        Assert.Equal(2.85, flashes[9].time - flashes[0].time, 2);
        Assert.DoesNotContain(bomb, Engine.Scene);
        Assert.Equal(bomb.transform.position, GameObject.FindGameObjectWithTag("Bombs/BombExplosion").transform.position);
    }

    [Fact]
    public void SpawnerSpawnsBombsAtItsPlaceEveryIntervalWhileItLives()
    {
        Prefab("Bombs/Bomb");
        var spawner = new GameObject("BombSpawner");
        spawner.transform.position = new Vector3(1, 2, 3);
        spawner.AddComponent<BombSpawner>();
        var times = new List<double>();
        var bombs = () => Engine.Scene.FindAll(g => g.tag == "Bombs/Bomb");
        for (var start = Engine.Time; Engine.Time < start + 7;)
        {
            Engine.Frame(0.01f);
            // Appends the current time once for each bomb that appeared since the last frame, so
            // times[i] is when bomb i arrived.
            times.AddRange(Enumerable.Repeat(Engine.Time - start, bombs().Count - times.Count));
        }

        Assert.InRange(times[0], 0.5, 2.02);
        Assert.InRange(times.Count, 3, 14);
        // Every gap between arrivals must equal the first arrival time within 0.011 s, about one
        // 0.01 s frame.
        Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.Equal(times[0], gap, 0.011));
        Assert.All(bombs(), b => Assert.Equal(spawner.transform.position, b.transform.position));
        Object.Destroy(spawner);
        // Another 3 s after the spawner is destroyed must add no bomb.
        for (var frame = 0; frame < 300; frame++) Engine.Frame(0.01f);
        Assert.Equal(times.Count, bombs().Count);
    }

    [Theory]
    [InlineData("BombExplosion", true)]
    [InlineData("Untagged", false)]
    public void TargetDiesWhereItStoodOnlyWhenHitByAnExplosion(string tag, bool dies)
    {
        Prefab("AI/Death");
        var target = new GameObject("Target");
        target.transform.position = new Vector3(4, 0, 2);
        target.AddComponent<BombDamage>();
        target.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Hit") { tag = tag } });
        Engine.Frame(0.02f);

        Assert.Equal(!dies, Engine.Scene.Contains(target));
        Assert.Equal(dies ? target.transform.position : null, GameObject.FindGameObjectWithTag("AI/Death")?.transform.position);
    }

    [Theory]
    [InlineData(typeof(Captain))]
    [InlineData(typeof(Goblin))]
    [InlineData(typeof(Golem))]
    [InlineData(typeof(Knight))]
    [InlineData(typeof(Ninja))]
    [InlineData(typeof(Peasant))]
    [InlineData(typeof(Pirate))]
    [InlineData(typeof(Samurai))]
    public void SelectorRetriesUntilItsModelExistsAndShowsItOnceAfterASceneLoad(System.Type selector)
    {
        var log = new System.IO.StringWriter();
        // Engine.Run prints every exception and Engine.Log prints every Instantiate and Destroy,
        // so an empty log means none of these happened.
        System.Console.SetOut(log);
        var holder = new GameObject(selector.Name);
        holder.AddComponent(selector);
        Engine.Frame(0.02f);
        // Gives the tag an owner with no SkinnedMeshRenderer before the real model appears after
        // the load.
        new GameObject("Bare") { tag = selector.Name + "Tag" };
        Engine.Frame(0.02f);
        SceneManager.LoadScene("Game");
        var skin = new GameObject("Model") { tag = selector.Name + "Tag" }.AddComponent<SkinnedMeshRenderer>();
        skin.enabled = false;
        Engine.Frame(0.02f);

        Assert.Empty(log.ToString());
        Assert.Contains(holder, Engine.Scene);
        Assert.True(skin.enabled);
        // Once hidden again, the model must stay hidden, so the selector shows it only once.
        skin.enabled = false;
        Engine.Frame(0.02f);
        Assert.False(skin.enabled);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InventoryHolstersEveryWeaponButThePartsOfTheEquippedOne(bool equipped)
    {
        GameObject Part(bool active) { var part = new GameObject("Part"); part.SetActive(active); return part; }
        var rifle = new WeaponDescription { RightItem = Part(true), RightHolster = Part(false), LeftItem = Part(true), LeftHolster = Part(false), Shield = Part(true) };
        // The pistol shares the rifle's shield and has no left parts.
        var pistol = new WeaponDescription { RightItem = Part(true), RightHolster = Part(false), Shield = rifle.Shield };
        var soldier = new GameObject("Soldier");
        var motor = soldier.AddComponent<CharacterMotor>();
        motor.IsEquipped = equipped;
        motor.Weapon = rifle;
        soldier.AddComponent<CharacterInventory>().Weapons = new[] { rifle, pistol };
        Engine.Frame(0.02f);

        // With the rifle equipped, its items and shield show and its holsters hide; unequipped,
        // all five flip; the pistol ends holstered either way.
        Assert.Equal(new[] { equipped, !equipped, equipped, !equipped, equipped, false, true },
            new[] { rifle.RightItem, rifle.RightHolster, rifle.LeftItem, rifle.LeftHolster, rifle.Shield, pistol.RightItem, pistol.RightHolster }.Select(p => p.activeSelf));
    }
}
