/*
 * Exercises world streaming, dialogs and the lord encounter, which are connected through announced
 * actions on the mediator from the services object each WorldTest adds. Loadables sink 10 units
 * below their position and hide their renderer until a load from a position raises those within
 * range; unloading all lowers them over several frames and then announces the end. A dialog
 * freezes the player's input until its last line is passed. The lord test chains these: unload,
 * fade, speech, daemons woken, and a kill mark shown once a daemon is destroyed.
 */
using System.Linq;
using Framework.ActorComponents;
using Framework.Entities;
using Framework.Extensions;
using Project.Actors;
using Project.Player;
using Project.Triggers;
using Project.World;
using UnityEngine;
using Xunit;

/// <summary>Counts the announced ends of unloading, as a listener of the world would.</summary>
public class UnloadListener : CoreBehaviour
{
	/// <summary>
	/// Counts FinishedUnloadingAllAction announcements; the handler is global, so it hears them
	/// from any loader in the scene.
	/// </summary>
	public int finished;

	protected override void InnerAwake()
	{
		AddGlobalActionHandler<WorldLoader.FinishedUnloadingAllAction>(this, action => finished++);
	}
}

public abstract class WorldTest : SceneTest
{
	protected WorldTest()
	{
		// SceneTest starts with no services, so the mediator for announcements and interactions is
		// added here.
		Services();
	}

	protected static Loadable Piece(Vector3 position)
	{
		// The MeshRenderer lets the tests see whether a piece is shown or hidden.
		GameObject piece = Inactive("Piece", typeof(Loadable), typeof(MeshRenderer));
		piece.transform.position = position;
		piece.SetActive(true);
		return piece.GetComponent<Loadable>();
	}

	/// <summary>A player whose move logic shows the input it is sent: forward while not frozen.</summary>
	protected static PlayerTestMoveLogic Player()
	{
		// The axis is set before the player exists, so its first frame already reads Vertical 1,
		// which its move logic shows as Vector3.right.
		Input.SetAxis("Vertical", 1f);
		return Make("Player", typeof(PlayerInput), typeof(PlayerTestMoveLogic)).GetComponent<PlayerTestMoveLogic>();
	}
}

public class WorldLoaderTests : WorldTest
{
	[Fact]
	public void LoadablesRiseInRangeThenAllAreLoweredAndTheEndAnnounced()
	{
		WorldLoader loader = Make("World", typeof(WorldLoader), typeof(UnloadListener)).GetComponent<WorldLoader>();
		Loadable near = Piece(new Vector3(1f, 0f, 0f));
		Loadable far = Piece(new Vector3(5f, 0f, 0f));
		Engine.Step();
		// After one frame an unloaded piece at (1, 0, 0) sits at (1, -10, 0) with its renderer
		// off.
		Assert.Equal(new Vector3(1f, -10f, 0f), near.transform.position);
		Assert.False(near.GetComponent<MeshRenderer>().enabled);

		loader.Announce(new WorldLoader.LoadFromPositionAction(Vector3.zero, 5f));
		Engine.Step(100);
		Assert.Equal(new Vector3(1f, 0f, 0f), near.transform.position);
		Assert.True(near.GetComponent<MeshRenderer>().enabled);
		// The far piece lies exactly 5 from the origin and stays lowered, so a piece on the radius
		// is not loaded.
		Assert.Equal(new Vector3(5f, -10f, 0f), far.transform.position);
		Assert.False(far.GetComponent<MeshRenderer>().enabled);

		loader.Announce(new WorldLoader.UnloadAllAtRandomAction());
		Engine.Step();
		// loaded drops at once, but the finish is announced only after the lowering frames have
		// passed.
		Assert.False(near.loaded);
		Assert.Equal(0, loader.GetComponent<UnloadListener>().finished);
		Engine.Step(100);
		Assert.Equal(1, loader.GetComponent<UnloadListener>().finished);
		Assert.True(near.transform.position.y < -9f);
		Assert.False(near.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void UnloadingSpansFramesFiveAtATimeAfterTheFirst()
	{
		WorldLoader loader = Make("World", typeof(WorldLoader)).GetComponent<WorldLoader>();
		// All seven pieces are at the origin, so radius 1 loads them all during the announcement,
		// with no step needed.
		Loadable[] pieces = Enumerable.Range(0, 7).Select(i => Piece(Vector3.zero)).ToArray();
		Engine.Step();
		loader.Announce(new WorldLoader.LoadFromPositionAction(Vector3.zero, 1f));
		Assert.All(pieces, piece => Assert.True(piece.loaded));

		loader.Announce(new WorldLoader.UnloadAllAtRandomAction());
		Engine.Step();
		// Unloading marks one piece in the first frame, then up to five more each frame: 1, then
		// 6, then 7.
		Assert.Equal(1, pieces.Count(piece => !piece.loaded));
		Engine.Step();
		Assert.Equal(6, pieces.Count(piece => !piece.loaded));
		Engine.Step();
		Assert.Equal(7, pieces.Count(piece => !piece.loaded));
	}
}

public class DialogTests : WorldTest
{
	[Fact]
	public void ADialogFreezesInputAndShowsItsLinesOneAtATime()
	{
		// The asset text splits into two lines at the newline.
		Resources.Register("Talk", new TextAsset("Hello.\nGoodbye."));
		PlayerTestMoveLogic player = Player();
		GameObject speakerObject = Make("Speaker", typeof(DialogSpeaker));
		DialogSpeaker speaker = speakerObject.GetComponent<DialogSpeaker>();
		Engine.Step();
		Assert.Equal(Vector3.right, player.inputVector);

		speakerObject.Interact(new DialogTrigger.StartDialogAction("Talk"));
		Engine.Step();
		Assert.Equal("Hello.", speaker.currentLine);
		// While the dialog runs the player's input is zero.
		Assert.Equal(Vector3.zero, player.inputVector);

		speaker.AdvanceDialog();
		Engine.Step();
		Assert.Equal("Goodbye.", speaker.currentLine);
		speaker.AdvanceDialog();
		// Two frames after the last advance the line is empty and input is restored.
		Engine.Step(2);
		Assert.Equal("", speaker.currentLine);
		Assert.Equal(Vector3.right, player.inputVector);
	}

	[Fact]
	public void AMissingResourceChangesNothing()
	{
		PlayerTestMoveLogic player = Player();
		GameObject speakerObject = Make("Speaker", typeof(DialogSpeaker));
		speakerObject.Interact(new DialogTrigger.StartDialogAction("Missing"));
		Engine.Step(2);

		// With no "Missing" resource, no line is shown and input is never frozen.
		Assert.Equal("", speakerObject.GetComponent<DialogSpeaker>().currentLine);
		Assert.Equal(Vector3.right, player.inputVector);
	}
}

public class LordTests : WorldTest
{
	[Fact]
	public void TheLordUnloadsTheWorldSpeaksThenBeginsTheBattle()
	{
		Make("World", typeof(WorldLoader), typeof(UnloadListener));
		Loadable piece = Piece(Vector3.zero);
		PlayerTestMoveLogic player = Player();
		Engine.Step();
		// Loaded directly, so the lord's unload has something to lower.
		piece.SetLoaded(true);

		GameObject[] daemons = Enumerable.Range(0, 2).Select(i => Inactive("Daemon", typeof(ActorClassifier), typeof(BasicEnemySensor))).ToArray();
		GameObject killMark = new GameObject("KillMark");
		killMark.SetActive(false);
		GameObject markVisual = Inactive("Visual", typeof(Loadable));
		markVisual.SetActive(true);
		// The kill mark starts hidden, with an active Loadable child that should load when the
		// mark appears.
		markVisual.transform.parent = killMark.transform;

		// Built inactive so startDuration, daemons and kill mark are set before activation.
		GameObject lordObject = Inactive("Lord", typeof(LordBehaviour), typeof(DialogSpeaker));
		GameObject visual = Make("Visual", typeof(MeshRenderer));
		visual.transform.parent = lordObject.transform;
		LordBehaviour lord = lordObject.GetComponent<LordBehaviour>();
		lord.startDuration = 1f;
		lord.daemonsToActivate = daemons;
		lord.killMark = killMark;
		lordObject.SetActive(true);
		Engine.Step();

		lord.Begin();
		Engine.Step(25);
		Assert.False(piece.loaded);
		Assert.Equal(1, Object.FindObjectsOfType<UnloadListener>().Single().finished);
		Assert.Equal(Vector3.zero, player.inputVector);
		// After 25 frames the world is unloaded, input is frozen and the lord's visual is half
		// faded, with alpha 0.5 to two decimals.
		Assert.Equal(0.5f, visual.GetComponent<MeshRenderer>().material.color.a, 2);

		Engine.Step(27);
		DialogSpeaker speaker = lordObject.GetComponent<DialogSpeaker>();
		Assert.Equal("So you have come this far.", speaker.currentLine);
		// The daemons stay inactive while the lord speaks.
		Assert.False(daemons[0].activeSelf);
		for (int line = 0; line < 3; line++)
		{
			speaker.AdvanceDialog();
			Engine.Step();
		}
		// Three advances and one more frame end the dialog; then input returns and every daemon is
		// active, while the kill mark is still hidden.
		Engine.Step();
		Assert.Equal(Vector3.right, player.inputVector);
		Assert.True(daemons.All(daemon => daemon.activeSelf));
		Assert.False(killMark.activeSelf);

		Object.Destroy(daemons[0]);
		Engine.Step(2);
		// Destroying one daemon shows the kill mark within two frames and loads its Loadable
		// child.
		Assert.True(killMark.activeSelf);
		Assert.True(markVisual.GetComponent<Loadable>().loaded);
	}
}
