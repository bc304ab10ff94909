/*
 * Builds a small scene in code: a services object, a player and an enemy with teamNumber 0 and 1,
 * a prefab cube with save components, and a tester. It then steps 250 frames and prints the
 * player's wounds. Each actor is deactivated while its components and fields are set up, and
 * activated again once all of them are in place.
 */
using System;
using Framework.GuardianSaveSystem;
using Framework.Sharing;
using Project.Actors;
using Project.Player;
using Project.Sound;
using Testing.Root;
using UnityEngine;

/// <summary>
/// The engine's part for one scene: builds it, runs five seconds of frames, then prints the
/// player's wounds. What the scene logs is written as it runs.
/// </summary>
public static class Example
{
	public static void Main()
	{
		GameObject services = new GameObject("Services");
		services.AddComponent<ServiceProvider>();
		services.AddComponent<AudioVisualDirector>();

		GameObject player = new GameObject("Player");
		player.SetActive(false);
		player.AddComponent<ActorClassifier>().teamNumber = 0;
		player.AddComponent<Woundable>().maxWounds = 3;
		player.AddComponent<PlayerInput>();
		player.AddComponent<PlayerDeathHandler>();
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.SetActive(true);

		GameObject enemy = new GameObject("Enemy");
		enemy.SetActive(false);
		enemy.transform.position = new Vector3(4f, 0f, 0f);
		GameObject visual = new GameObject("Visual");
		visual.AddComponent<SpriteRenderer>();
		visual.transform.parent = enemy.transform;
		enemy.AddComponent<ActorClassifier>().teamNumber = 1;
		enemy.AddComponent<BasicEnemySensor>().alertClip = new AudioClip { name = "alert" };
		enemy.AddComponent<EnemyChaseMover>().angryClip = new AudioClip { name = "angry" };
		enemy.AddComponent<EnemySongResponder>();
		enemy.AddComponent<Woundable>();
		enemy.AddComponent<EnemyDeathHandler>().deathClip = new AudioClip { name = "death" };
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<Collider>();
		enemy.SetActive(true);

		GameObject cube = new GameObject("Cube") { tag = "Test" };
		// Registering makes the cube a prefab that leaves the scene, so the components added to it
		// next do not wake on it.
		Resources.Register("Cube", cube);
		cube.AddComponent<SaveMarker>();
		cube.AddComponent<TestSaveBehaviour>();

		GameObject tester = new GameObject("Tester");
		tester.SetActive(false);
		tester.AddComponent<Tester>().test = true;
		tester.SetActive(true);

		// At a fixed 0.02 s per frame and a timeScale of 1, 250 frames are 5 s of game time.
		Engine.Step(250);
		Console.WriteLine("Player wounds: " + player.GetComponent<Woundable>().wounds);
	}
}
