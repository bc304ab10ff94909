/*
 * Exercises enemy, player and pickup behaviours inside the test scene. Each test assembles objects
 * with the Actor, Enemy and Player helpers and activates them. It then advances frames with
 * Engine.Step or sends actions with Interact, and checks fields, transforms and the shared text
 * Log, where a played sound shows as a "Sound: name at (x, y, z), volume v" line. The helpers hand
 * back inactive objects so fields can be set before the components wake on SetActive(true).
 * TargetRecorder stands in for a mover, catching the actions a sensor sends. The asserted step
 * counts read as 50 steps to a second.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Framework.Entities;
using Framework.Extensions;
using Framework.ActorComponents;
using Project.Actors;
using Project.Constructs;
using Project.Player;
using Project.Sound;
using Project.View;
using UnityEngine;
using Xunit;

/// <summary>A scene as the game joins it: a services object that also plays sounds, and actors.</summary>
public abstract class GameTest : SceneTest
{
	/// <summary>
	/// xUnit makes a new test class instance for each test, so every GameTest starts with this
	/// services object, whose AudioVisualDirector turns announced sounds into Log lines.
	/// </summary>
	protected GameTest()
	{
		Make("Services", typeof(Framework.Sharing.ServiceProvider), typeof(AudioVisualDirector));
	}

	/// <summary>An inactive actor of a team; the caller sets fields, then activates it.</summary>
	protected static GameObject Actor(string name, int team, Vector3 position, params System.Type[] components)
	{
		// ActorClassifier is always added, ahead of the requested types, and the team and position
		// are set while the object is still inactive, so components see them when they wake on
		// activation.
		GameObject actor = Inactive(name, new[] { typeof(ActorClassifier) }.Concat(components).ToArray());
		actor.GetComponent<ActorClassifier>().teamNumber = team;
		actor.transform.position = position;
		return actor;
	}

	/// <summary>An enemy as the game builds one, with its "Visual" sprite child.</summary>
	protected static GameObject Enemy(Vector3 position, params System.Type[] components)
	{
		GameObject enemy = Actor("Enemy", 1, position, components);
		// The child is named "Visual" because the tests look it up with RecursivelyFindChild:
		// chase tests read its localScale.x as the facing and death tests its sprite colour.
		GameObject visual = new GameObject("Visual");
		visual.AddComponent<SpriteRenderer>();
		visual.transform.parent = enemy.transform;
		return enemy;
	}

	protected static GameObject Player(Vector3 position)
	{
		// The player is team 0 and, unlike Actor and Enemy, comes back already active, so fields
		// set afterwards such as maxWounds or wounds change a player that has woken.
		GameObject player = Actor("Player", 0, position, typeof(Woundable), typeof(PlayerInput), typeof(PlayerDeathHandler), typeof(Rigidbody), typeof(Collider));
		player.SetActive(true);
		return player;
	}

	protected int Count(string text)
	{
		// Regex.Escape makes the brackets and dots of a sound line match literally, so
		// Count("Sound: alert at (4.0, 0.0, 0.0), volume 2") counts exact occurrences in Log.
		return Regex.Matches(Log, Regex.Escape(text)).Count;
	}
}

/// <summary>Keeps the target that a sensor exposes, as a mover would.</summary>
public class TargetRecorder : CoreBehaviour
{
	/// <summary>
	/// Holds the last exposed target and counts clear actions, so a test can tell a single clear
	/// from one sent every frame.
	/// </summary>
	public ActorClassifier target;
	public int clears;

	protected override void InnerAwake()
	{
		// The handlers are registered on wake, so the recorder must be on the object before
		// SetActive(true) to hear the sensor.
		AddActionHandler<BasicEnemySensor.ExposeTargetAction>(action => target = action.target);
		AddActionHandler<BasicEnemySensor.ClearTargetAction>(action => { target = null; clears++; });
	}
}

public class SensorTests : GameTest
{
	TargetRecorder Sensor(Vector3 position)
	{
		// The enemy is team 1 from Enemy, and its alertClip is named "alert" so the alert's Log
		// line can be found.
		GameObject enemy = Enemy(position, typeof(BasicEnemySensor), typeof(TargetRecorder));
		enemy.GetComponent<BasicEnemySensor>().alertClip = new AudioClip { name = "alert" };
		enemy.SetActive(true);
		return enemy.GetComponent<TargetRecorder>();
	}

	[Fact]
	public void ASensorTargetsAVisibleActorOfAnotherTeamWithAnAlert()
	{
		GameObject player = Player(Vector3.zero);
		TargetRecorder recorder = Sensor(new Vector3(4f, 0f, 0f));
		// One step is enough for the sensor to take the team-0 player 4 units away and play the
		// alert at the sensor's own position (4, 0, 0) with volume 2.
		Engine.Step();

		Assert.Same(player.GetComponent<ActorClassifier>(), recorder.target);
		Assert.Equal(1, Count("Sound: alert at (4.0, 0.0, 0.0), volume 2"));
	}

	[Fact]
	public void OwnTeamDistantAndHiddenActorsAreNoTargets()
	{
		// Three non-targets. This friend shares the sensor's team 1 though only 1 unit away. The
		// player at (-7, 0, 0) is 7 units off with nothing between. The player at (0, 0, 5) has
		// the wall at (0, 0.5, 2.5) halfway along the line to it.
		Actor("Friend", 1, new Vector3(1f, 0f, 0f)).SetActive(true);
		Player(new Vector3(-7f, 0f, 0f));
		Player(new Vector3(0f, 0f, 5f));
		GameObject wall = Make("Wall", typeof(Collider));
		wall.layer = 9;
		wall.transform.position = new Vector3(0f, 0.5f, 2.5f);
		TargetRecorder recorder = Sensor(Vector3.zero);
		Engine.Step(2);

		Assert.Null(recorder.target);
		Assert.DoesNotContain("Sound: alert", Log);

		// With the wall moved to layer 0, the player 5 units away is taken after one step, so in
		// this setup layer 9 is what hid it; the one 7 units off was not taken even with nothing
		// in its way.
		wall.layer = 0;
		Engine.Step();
		Assert.Equal(new Vector3(0f, 0f, 5f), recorder.target.transform.position);
	}

	[Fact]
	public void TheTargetIsClearedAfterTwoSecondsWithNone()
	{
		GameObject player = Player(Vector3.zero);
		TargetRecorder recorder = Sensor(new Vector3(4f, 0f, 0f));
		Engine.Step();
		// Moving the player 10 units away takes it out of sight after it was targeted once.
		player.transform.position = new Vector3(-10f, 0f, 0f);

		// The target survives 95 more steps and is gone within 10 after that, so the two-second
		// timeout ends between 95 and 105 steps after the last sighting, matching 100 steps at 50
		// a second.
		Engine.Step(95);
		Assert.NotNull(recorder.target);
		Engine.Step(10);
		Assert.Null(recorder.target);
		// clears is exactly 1: the clear action is sent once, not on every frame without a target.
		Assert.Equal(1, recorder.clears);
	}
}

public class ChaseTests : GameTest
{
	GameObject Chaser(Vector3 position)
	{
		// The sensor finds a target, the chase mover walks and leaps, and the song responder takes
		// SongEffectAction; the "angry" clip marks each leap in the Log.
		GameObject enemy = Enemy(position, typeof(BasicEnemySensor), typeof(EnemyChaseMover), typeof(EnemySongResponder), typeof(Rigidbody), typeof(Collider));
		enemy.GetComponent<EnemyChaseMover>().angryClip = new AudioClip { name = "angry" };
		enemy.SetActive(true);
		return enemy;
	}

	[Fact]
	public void AnEnemyWalksTowardItsTargetFacingIt()
	{
		Player(Vector3.zero);
		GameObject enemy = Chaser(new Vector3(5f, 0f, 0f));
		Transform visual = enemy.transform.RecursivelyFindChild("Visual");

		Engine.Step(10);
		// At 5 units the enemy walks rather than leaps: x falls below 5, velocity x stays between
		// -3 and -0.1 against the leap's -20, and no angry sound plays.
		Assert.True(enemy.transform.position.x < 5f);
		Assert.InRange(enemy.GetComponent<Rigidbody>().velocity.x, -3f, -0.1f);
		// Facing is the Visual child's localScale.x: -1 with the target toward negative x, and 1
		// one step after the enemy is moved past the player to (-5, 0, 0).
		Assert.Equal(-1f, visual.localScale.x);
		Assert.DoesNotContain("Sound: angry", Log);

		enemy.transform.position = new Vector3(-5f, 0f, 0f);
		Engine.Step();
		Assert.Equal(1f, visual.localScale.x);
	}

	[Fact]
	public void WithinAttackDistanceItLeapsOnceItsCooldownIsDoneAndHurtsWhatItHits()
	{
		// maxWounds is raised to 3 so the single hit below leaves the player at one wound instead
		// of the death that ThePlayersDeathResetsTheLevel gets from one hit at the default.
		GameObject player = Player(Vector3.zero);
		player.GetComponent<Woundable>().maxWounds = 3;
		GameObject enemy = Chaser(new Vector3(2.5f, 0f, 0f));

		Engine.Step();
		// At 2.5 units the first step already leaps: velocity x is -20 to three decimals, and the
		// angry sound plays once.
		Assert.Equal(-20f, enemy.GetComponent<Rigidbody>().velocity.x, 3);
		Assert.Equal(1, Count("Sound: angry"));
		// Five steps later the leap has reached the player: one wound and a "Player hurt by:
		// Enemy" line.
		Engine.Step(5);
		Assert.Equal(1, player.GetComponent<Woundable>().wounds);
		Assert.Contains("Player hurt by: Enemy", Log);

		// Putting both back at rest tests the cooldown alone: no new leap within 100 steps but one
		// within the 60 after, so the second leap comes 106 to 165 steps after the first.
		enemy.transform.position = new Vector3(2.5f, 0f, 0f);
		enemy.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.Step(100);
		Assert.Equal(1, Count("Sound: angry"));
		Engine.Step(60);
		Assert.Equal(2, Count("Sound: angry"));
	}

	[Fact]
	public void ASongFreezesTheEnemyForItsTimeAndASecondSongDoesNotLengthenIt()
	{
		Player(Vector3.zero);
		GameObject enemy = Chaser(new Vector3(5f, 0f, 0f));
		Rigidbody body = enemy.GetComponent<Rigidbody>();
		Engine.Step(10);

		// A 1-second song zeroes the velocity on the next step.
		enemy.Interact(new PowerMelody.SongEffectAction(1f));
		Engine.Step();
		Assert.Equal(Vector3.zero, body.velocity);
		Engine.Step(30);
		// After 31 frozen steps a 5-second song arrives; the body is still held at step 46 but
		// moving at step 56, so the freeze ends near the first song's 50 steps and the second did
		// not extend it.
		enemy.Interact(new PowerMelody.SongEffectAction(5f));
		Engine.Step(15);
		Assert.Equal(Vector3.zero, body.velocity);
		Engine.Step(10);
		Assert.True(body.velocity.x < 0f);
	}
}

public class WoundTests : GameTest
{
	[Fact]
	public void AWoundComesFromAnotherTeamAfterTheGraceTime()
	{
		// The victim needs a Rigidbody to be wounded, and five wounds of room keep these hits
		// short of a death.
		GameObject victim = Actor("Victim", 0, Vector3.zero, typeof(Woundable), typeof(Rigidbody));
		victim.GetComponent<Woundable>().maxWounds = 5;
		victim.SetActive(true);
		Woundable woundable = victim.GetComponent<Woundable>();
		// Foe and friend stay inactive; only their ActorClassifier teams matter as hurt sources, 1
		// and 0 against the victim's 0.
		CoreBehaviour foe = Actor("Foe", 1, Vector3.zero).GetComponent<ActorClassifier>();
		CoreBehaviour friend = Actor("Friend", 0, Vector3.zero).GetComponent<ActorClassifier>();

		// A hurt from the victim's own team leaves wounds at 0.
		victim.Interact(new Woundable.HurtAction(friend, 10f, new Vector3(-1f, 0f, 0f)));
		Assert.Equal(0, woundable.wounds);
		victim.Interact(new Woundable.HurtAction(foe, 10f, new Vector3(-1f, 0f, 0f)));
		Assert.Equal(1, woundable.wounds);
		// The hurt direction (-1, 0, 0) pushes the victim toward positive x.
		Assert.True(victim.GetComponent<Rigidbody>().velocity.x > 0f);
		// An immediate second hit is ignored because the grace time has begun.
		victim.Interact(new Woundable.HurtAction(foe, 10f, new Vector3(-1f, 0f, 0f)));
		Assert.Equal(1, woundable.wounds);

		// 52 steps later hits count again, so the grace time ends within 52 steps.
		Engine.Step(52);
		victim.Interact(new Woundable.HurtAction(foe, 10f, new Vector3(-1f, 0f, 0f)));
		Assert.Equal(2, woundable.wounds);

		// Three heals from two wounds end at 0: healing stops at zero.
		victim.Interact(new Woundable.HealAction());
		victim.Interact(new Woundable.HealAction());
		victim.Interact(new Woundable.HealAction());
		Assert.Equal(0, woundable.wounds);
	}

	[Fact]
	public void WithoutARigidbodyNoWoundIsTaken()
	{
		// The victim has no Rigidbody, and the hurt from this foe leaves it unwounded.
		GameObject victim = Actor("Victim", 0, Vector3.zero, typeof(Woundable));
		victim.SetActive(true);
		CoreBehaviour foe = Make("Foe", typeof(ActorClassifier)).GetComponent<ActorClassifier>();

		victim.Interact(new Woundable.HurtAction(foe, 10f, new Vector3(-1f, 0f, 0f)));
		Assert.Equal(0, victim.GetComponent<Woundable>().wounds);
	}

	[Fact]
	public void ThePlayersDeathResetsTheLevel()
	{
		// The player and enemy are activated at (1, 0, 0) and (5, 0, 0); then the enemy's wounds
		// are set to 2 and both are moved.
		GameObject player = Player(new Vector3(1f, 0f, 0f));
		GameObject enemy = Enemy(new Vector3(5f, 0f, 0f), typeof(Woundable), typeof(Rigidbody));
		enemy.GetComponent<Woundable>().maxWounds = 5;
		enemy.SetActive(true);
		enemy.GetComponent<Woundable>().wounds = 2;
		player.transform.position = new Vector3(3f, 0f, 0f);
		enemy.transform.position = new Vector3(8f, 0f, 0f);

		// One hurt at the player's default maxWounds is fatal and resets the level: both wound
		// counts return to 0 and both actors go back to the positions they were activated at, not
		// the ones they were moved to.
		player.Interact(new Woundable.HurtAction(enemy.GetComponent<ActorClassifier>(), 1f, Vector3.zero));

		Assert.Equal(0, player.GetComponent<Woundable>().wounds);
		Assert.Equal(0, enemy.GetComponent<Woundable>().wounds);
		Assert.Equal(new Vector3(1f, 0f, 0f), player.transform.position);
		Assert.Equal(new Vector3(5f, 0f, 0f), enemy.transform.position);
	}
}

public class DeathTests : GameTest
{
	[Fact]
	public void AnEnemysDeathSoundsFadesAndDestroysIt()
	{
		// deathHangTime is 1 second, so at 50 steps a second the fade and removal span about 50
		// steps.
		GameObject enemy = Enemy(new Vector3(2f, 0f, 0f), typeof(Woundable), typeof(EnemyDeathHandler), typeof(Collider));
		enemy.GetComponent<EnemyDeathHandler>().deathHangTime = 1f;
		enemy.GetComponent<EnemyDeathHandler>().deathClip = new AudioClip { name = "death" };
		enemy.SetActive(true);
		SpriteRenderer sprite = enemy.transform.RecursivelyFindChild("Visual").GetComponent<SpriteRenderer>();

		enemy.Interact(new Woundable.DeadAction());
		// The second DeadAction changes nothing: the death sound is logged once, at the enemy's
		// (2, 0, 0) with volume 1.
		enemy.Interact(new Woundable.DeadAction());
		Assert.Equal(1, Count("Sound: death at (2.0, 0.0, 0.0), volume 1"));
		// Halfway through the hang time, after 25 steps, the sprite alpha is 0.5 and the collider
		// is off, but the object lives.
		Engine.Step(25);
		Assert.Equal(0.5f, sprite.color.a, 2);
		Assert.False(enemy.GetComponent<Collider>().enabled);
		Assert.True(enemy != null);
		// By 55 steps the enemy is destroyed, which == reports as equal to null.
		Engine.Step(30);
		Assert.True(enemy == null);
	}

	[Fact]
	public void TheLordsDeathDestroysItsBarrierAndBurstsARing()
	{
		GameObject ring = new GameObject("BurstRing");
		// The object registered as "BurstRing" in Resources stands for the ring the lord's death
		// spawns.
		Resources.Register("BurstRing", ring);
		ring.AddComponent<SoundRingEffect>();
		GameObject barrier = Make("Barrier");
		GameObject lord = Inactive("Lord", typeof(Woundable), typeof(LordDeathHandler), typeof(Collider));
		GameObject visual = new GameObject("Visual");
		visual.AddComponent<MeshRenderer>();
		visual.transform.parent = lord.transform;
		lord.GetComponent<LordDeathHandler>().barrierToDestroy = barrier;
		lord.GetComponent<LordDeathHandler>().deathHangTime = 1f;
		lord.SetActive(true);

		lord.Interact(new Woundable.DeadAction());
		// After the 50 steps of the 1-second hang time the barrier is destroyed and the mesh alpha
		// has faded to 0, yet the lord remains until the next step.
		Engine.Step(50);
		Assert.True(barrier == null);
		Assert.Equal(0f, visual.GetComponent<MeshRenderer>().material.color.a, 2);
		Assert.True(lord != null);
		Engine.Step();
		Assert.True(lord == null);

		Transform burst = Object.FindObjectsOfType<SoundRingEffect>().Single().transform;
		// The spawned ring sits at (0, 0.5, 0), grows to a scale between 15 and 16 after 74 more
		// steps, and is gone after 130 more.
		Assert.Equal(new Vector3(0f, 0.5f, 0f), burst.position);
		Engine.Step(74);
		Assert.InRange(burst.localScale.x, 15f, 16f);
		Engine.Step(130);
		Assert.Empty(Object.FindObjectsOfType<SoundRingEffect>());
	}
}

public class BandageTests : GameTest
{
	[Fact]
	public void BandagesHealOnlyThePlayerThenReturnAfterTheirRefreshTime()
	{
		// The bandages are a trigger at (10, 0, 0) that refreshes after 1 second.
		GameObject bandages = Inactive("Bandages", typeof(BandagesBehaviour), typeof(Collider));
		bandages.GetComponent<BandagesBehaviour>().refreshTime = 1f;
		bandages.GetComponent<Collider>().isTrigger = true;
		bandages.transform.position = new Vector3(10f, 0f, 0f);
		bandages.SetActive(true);
		// This team-0 actor has Woundable, Rigidbody and Collider like the player, but not
		// PlayerInput or PlayerDeathHandler, and a step in the trigger leaves its wound.
		GameObject other = Actor("Other", 0, new Vector3(10f, 0f, 0f), typeof(Woundable), typeof(Rigidbody), typeof(Collider));
		other.SetActive(true);
		other.GetComponent<Woundable>().wounds = 1;
		Engine.Step();
		Assert.Equal(1, other.GetComponent<Woundable>().wounds);
		// Moved aside so it no longer overlaps the bandages.
		other.transform.position = Vector3.zero;

		GameObject player = Player(new Vector3(10f, 0f, 0f));
		player.GetComponent<Woundable>().wounds = 1;
		Engine.Step();
		Assert.Equal(0, player.GetComponent<Woundable>().wounds);
		// Taking the bandages heals the player and hides them at y -100.
		Assert.Equal(-100f, bandages.transform.position.y);

		// With the player moved off, the bandages return to (10, 0, 0) within 52 steps of the
		// 1-second refresh.
		player.transform.position = Vector3.zero;
		Engine.Step(52);
		Assert.Equal(new Vector3(10f, 0f, 0f), bandages.transform.position);
	}

	[Fact]
	public void TheWoundsDisplayLightsOneMarkerPerWound()
	{
		GameObject player = Player(Vector3.zero);
		GameObject display = Inactive("Display", typeof(WoundsDisplay));
		// The display reads markers from the WoundsPanel child: three Wound images, in child
		// order.
		GameObject panel = new GameObject("WoundsPanel");
		panel.transform.parent = display.transform;
		for (int i = 0; i < 3; i++)
			Make("Wound", typeof(UnityEngine.UI.Image)).transform.parent = panel.transform;
		display.SetActive(true);
		player.GetComponent<Woundable>().wounds = 2;

		Engine.Step();
		float[] alphas = Enumerable.Range(0, 3).Select(i => panel.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().color.a).ToArray();
		// Two wounds light the first two markers at alpha 1 and leave the third at 0.4.
		Assert.Equal(new[] { 1f, 1f, 0.4f }, alphas);
	}
}

public class SoundAndInputTests : GameTest
{
	[Fact]
	public void AnAnnouncedSoundIsPlayedAtItsPosition()
	{
		CoreBehaviour sender = Make("Sender", typeof(ActorClassifier)).GetComponent<ActorClassifier>();
		// Announce reports true for the sound, and the services object's AudioVisualDirector logs
		// it at the given position with volume 0.5.
		Assert.True(sender.Announce(new AudioVisualDirector.SoundAction(new AudioClip { name = "boom" }, new Vector3(1f, 2f, 3f), 0.5f)));
		Assert.Contains("Sound: boom at (1.0, 2.0, 3.0), volume 0.5", Log);
	}

	[Fact]
	public void PlayerInputSendsNoneWhileFrozen()
	{
		GameObject player = Inactive("Player", typeof(PlayerInput), typeof(PlayerTestMoveLogic), typeof(CommandRecorder));
		player.SetActive(true);
		PlayerTestMoveLogic logic = player.GetComponent<PlayerTestMoveLogic>();
		CommandRecorder recorder = player.GetComponent<CommandRecorder>();
		// A vertical axis of 1 reaches the logic as Vector3.right.
		Input.SetAxis("Vertical", 1f);
		Engine.Step();
		Assert.Equal(Vector3.right, logic.inputVector);

		// While frozen, the logic gets a zero input vector and a pressed Space gives no jump.
		logic.Announce(new PlayerInput.FreezeInputAction());
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Assert.Equal(Vector3.zero, logic.inputVector);
		Assert.Equal(0, recorder.jumps);

		logic.Announce(new PlayerInput.UnfreezeInputAction());
		// Space is released and pressed again after unfreezing, so one jump is recorded along with
		// the restored input.
		Input.SetKey(KeyCode.Space, false);
		Input.SetKey(KeyCode.Space, true);
		Engine.Step();
		Assert.Equal(Vector3.right, logic.inputVector);
		Assert.Equal(1, recorder.jumps);
	}
}
