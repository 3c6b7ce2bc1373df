// Plays the game as the engine would: blank placeholder prefabs, the chosen character's selector,
// then about 10 s of the game scene.
using System;
using System.Collections.Generic;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;

// The name picks both the selector type, looked up in Assembly-CSharp, and the tag "<name>Tag"
// that the model gets after the load.
var character = args.Length > 0 ? args[0] : "Knight";
var parts = new List<GameObject>();
// Resources.Add takes each prefab out of the scene list, so its scripts get no frames until a
// clone is instantiated.
Prefab("Bombs/Bomb", typeof(Rigidbody), typeof(Renderer), typeof(Bomb));
// Instantiate copies the tag, so the play loop can find the first explosion clone by its tag.
Prefab("Bombs/BombExplosion").tag = "BombExplosion";
Prefab("AI/Death");

// An unknown name makes Type.GetType return null, and AddComponent then throws.
new GameObject(character).AddComponent(Type.GetType(character + ", Assembly-CSharp"));
// A single frame already runs Awake, Start and Update for a new script.
for (var frame = 0; frame < 3; frame++) Engine.Frame(0.02f);

Console.WriteLine("Loading the game scene");
// Only objects passed to DontDestroyOnLoad outlive this.
SceneManager.LoadScene("Game");
var model = new GameObject(character + " model") { tag = character + "Tag" }.AddComponent<SkinnedMeshRenderer>();
model.enabled = false;
new GameObject("BombSpawner").AddComponent<BombSpawner>().transform.position = new Vector3(0, 1, 0);
var target = new GameObject("Target");
target.AddComponent<BombDamage>().transform.position = new Vector3(0, 1, 6);
var motor = new GameObject("Soldier").AddComponent<CharacterMotor>();
motor.IsEquipped = true;
motor.Weapon = Weapon("Rifle");
motor.gameObject.AddComponent<CharacterInventory>().Weapons = new[] { motor.Weapon, Weapon("Pistol") };

GameObject explosion = null;
// 500 frames of 0.02 s make up the 10 s of play.
for (var frame = 0; frame < 500; frame++)
{
    Engine.Frame(0.02f);
    // Physics would report the first explosion's hit on the target.
    if (explosion == null && (explosion = GameObject.FindGameObjectWithTag("BombExplosion")) != null)
        target.SendMessage("OnCollisionEnter", new Collision { gameObject = explosion });
}
Console.WriteLine($"{character} model shown: {model.enabled}");
// Every part that Weapon made, active or not, is in parts, so this shows which parts the inventory
// left shown.
Console.WriteLine("Active weapon parts: " + string.Join(", ", parts.Where(p => p.activeSelf).Select(p => p.name)));

GameObject Prefab(string path, params Type[] components)
{
    var prefab = new GameObject(path);
    foreach (var type in components) prefab.AddComponent(type);
    Resources.Add(path, prefab);
    return prefab;
}

// Each weapon starts as if in the hands: items shown, holsters hidden.
WeaponDescription Weapon(string name)
{
    GameObject Part(string part, bool active) { var g = new GameObject(name + " " + part); g.SetActive(active); parts.Add(g); return g; }
    return new() { RightItem = Part("RightItem", true), RightHolster = Part("RightHolster", false),
        LeftItem = Part("LeftItem", true), LeftHolster = Part("LeftHolster", false), Shield = Part("Shield", true) };
}
