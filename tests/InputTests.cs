/*
 * Drives the touch helpers, the Draw debug shapes, PositionTimer and two movement components
 * through the scene's Input, whose touches, mouse, axes and keys the tests set directly.
 * AndroidTouch and TouchRegion measure a rect's y down from the top of the screen: a touch at y
 * 550 lies in the 100-by-100 rect, one at y 50 does not. Drag vectors, by contrast, stay plain
 * screen differences, and TouchRegion picks an object only for an ended touch or a held mouse
 * button. Draw tests count the segments each shape adds to Debug.lines, and CommandRecorder keeps
 * the commands PlayerInput sends.
 */
using Assets.FrameworkAssets.Classes.Android;
using Framework.ActorComponents;
using Framework.Android;
using Framework.Debugging;
using Framework.Entities;
using Project.Player;
using UnityEngine;
using Xunit;

public class TouchTests : SceneTest
{
	/// <summary>
	/// A 100-by-100 rect at the origin, which these tests read as the top left corner.
	/// </summary>
	static readonly Rect topLeft = new Rect(0f, 0f, 100f, 100f);

	static Touch TouchAt(float x, float y, TouchPhase phase)
	{
		return new Touch { position = new Vector2(x, y), phase = phase };
	}

	[Fact]
	public void ATouchCountsInsideTheRectWhoseYRunsDownFromTheTop()
	{
		// The first touch at (200, 200) misses and the second at (50, 550) hits, so GetTouchInRect
		// returns the hitting touch rather than the first.
		Input.SetTouches(TouchAt(200f, 200f, TouchPhase.Began), TouchAt(50f, 550f, TouchPhase.Began));
		Assert.True(AndroidTouch.IsTouchInRect(topLeft));
		Assert.Equal(new Vector2(50f, 550f), AndroidTouch.GetTouchInRect(topLeft).Value.position);

		Input.SetTouches(TouchAt(50f, 50f, TouchPhase.Began));
		Assert.False(AndroidTouch.IsTouchInRect(topLeft));
		Assert.Null(AndroidTouch.GetTouchInRect(topLeft));
	}

	[Fact]
	public void WithNoTouchTheLeftMouseButtonStandsIn()
	{
		// With the mouse in the rect but no button pressed, there is no touch.
		Input.mousePosition = new Vector3(50f, 550f, 0f);
		Assert.False(AndroidTouch.IsTouchInRect(topLeft));

		Input.SetMouseButton(0, true);
		Assert.True(AndroidTouch.IsTouchInRect(topLeft));
		Assert.True(AndroidTouch.GetTouchInRect(topLeft).HasValue);
		// At the press the drag vector is zero; after a step and a move to (60, 500) it is (10,
		// -50), the raw screen difference with no y flip.
		Assert.Equal(new Vector2(0f, 0f), AndroidTouch.TouchVectorFromStart());

		Engine.Step();
		Input.mousePosition = new Vector3(60f, 500f, 0f);
		Assert.Equal(new Vector2(10f, -50f), AndroidTouch.TouchVectorFromStart());
	}

	[Fact]
	public void TheDragVectorRunsFromWhereTheTouchBegan()
	{
		// The Began touch at (10, 10) fixes the start, so the later Moved touch at (30, 40) gives
		// (20, 30), whether the touch is read from Input or passed in.
		Input.SetTouches(TouchAt(10f, 10f, TouchPhase.Began));
		Assert.Equal(new Vector2(0f, 0f), AndroidTouch.TouchVectorFromStart());

		Touch moved = TouchAt(30f, 40f, TouchPhase.Moved);
		Input.SetTouches(moved);
		Assert.Equal(new Vector2(20f, 30f), AndroidTouch.TouchVectorFromStart());
		Assert.Equal(new Vector2(20f, 30f), AndroidTouch.TouchVectorFromStart(moved));
	}

	[Fact]
	public void ARegionGivesItsTouchsDragAndDelta()
	{
		TouchRegion region = new TouchRegion(topLeft);
		// The Began touch at y 590 lies in the rect, and the drag starts at zero.
		Input.SetTouches(TouchAt(10f, 590f, TouchPhase.Began));
		Assert.True(region.TouchInRegion());
		Assert.Equal(new Vector2(0f, 0f), region.TouchVectorInRegion());

		Input.SetTouches(new Touch { position = new Vector2(30f, 560f), deltaPosition = new Vector2(5f, -5f), phase = TouchPhase.Moved });
		// From the begin point the Moved touch gives a drag of (20, -30), while the delta is the
		// touch's own deltaPosition, (5, -5).
		Assert.Equal(new Vector2(20f, -30f), region.TouchVectorInRegion());
		Assert.Equal(new Vector2(5f, -5f), region.TouchDeltaVectorInRegion());

		// A touch outside the rect gives no region touch and a zero drag, not the drag from the
		// earlier start.
		Input.SetTouches(TouchAt(300f, 300f, TouchPhase.Moved));
		Assert.False(region.TouchInRegion());
		Assert.Equal(new Vector2(0f, 0f), region.TouchVectorInRegion());
	}

	[Fact]
	public void ARegionFindsTheObjectUnderAnEndedTouchOrAMousePress()
	{
		// With the camera at z -10, a screen point of (405, 305) in the 800-by-600 region picks
		// the collider at (5, 5, 0).
		Make("Camera", typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
		GameObject target = Make("Target", typeof(Collider));
		target.transform.position = new Vector3(5f, 5f, 0f);
		TouchRegion region = new TouchRegion(new Rect(0f, 0f, 800f, 600f));

		// A moving touch picks nothing; only an Ended touch is used, and an Ended touch at (100,
		// 100) misses the target.
		Input.SetTouches(TouchAt(405f, 305f, TouchPhase.Moved));
		Assert.Null(region.TouchObject());
		Input.SetTouches(TouchAt(405f, 305f, TouchPhase.Ended));
		Assert.Same(target, region.TouchObject());
		Input.SetTouches(TouchAt(100f, 100f, TouchPhase.Ended));
		Assert.Null(region.TouchObject());

		// With no touches, a held left button at the same point counts as a region touch and picks
		// the target too.
		Input.SetTouches();
		Input.mousePosition = new Vector3(405f, 305f, 0f);
		Input.SetMouseButton(0, true);
		Assert.True(region.TouchInRegion());
		Assert.Same(target, region.TouchObject());
	}
}

public class DrawTests : SceneTest
{
	[Fact]
	public void EachShapeDrawsItsLinesAndNothingWhenOff()
	{
		Vector3[] triangle = { Vector3.zero, Vector3.right, Vector3.up };
		System.Action[] shapes =
		{
			() => Draw.Line(Vector3.zero, Vector3.one, Color.red),
			() => Draw.Cube(Vector3.zero, Quaternion.identity, 1f, Color.red),
			() => Draw.Cuboid(Vector3.zero, Vector3.one, Quaternion.identity, Color.red),
			() => Draw.Mesh(triangle, new[] { 0, 1, 2, 0 }, Vector3.zero, 1f),
			() => Draw.Arrow(Vector3.zero, Vector3.forward, Color.red),
			() => Draw.Axis(Vector3.zero),
			() => Draw.CheckBox(Vector3.zero, true, Color.red),
			() => Draw.CheckBox(Vector3.zero, false, Color.red),
		};
		// Expected segment counts, in the order of the shapes: for example 12 for each of the cube
		// and the cuboid, and 3 for the axis.
		int[] lines = { 1, 12, 12, 9, 2, 3, 5, 4 };
		try
		{
			for (int i = 0; i < shapes.Length; i++)
			{
				Debug.lines.Clear();
				shapes[i]();
				Assert.Equal(lines[i], Debug.lines.Count);
			}
			Debug.lines.Clear();
			// Draw.Off silences every shape; the finally block turns drawing back on so later
			// tests are not left with it off.
			Draw.Off();
			foreach (System.Action shape in shapes)
				shape();
			Assert.Empty(Debug.lines);
		}
		finally
		{
			Draw.On();
		}
	}

	[Fact]
	public void ACubeStandsOnItsCornerAndWithoutARotationDrawsTheIdentityCube()
	{
		// A size-2 cube at (1, 1, 1) runs from that corner to (3, 3, 3): the first edge is (1, 1,
		// 1) to (3, 1, 1) and the twelfth is (3, 3, 1) to (3, 3, 3).
		Draw.Cube(Vector3.one, Quaternion.identity, 2f, Color.red);
		Assert.Equal(new[] { Vector3.one, new Vector3(3f, 1f, 1f) }, Debug.lines[0]);
		Assert.Equal(new[] { new Vector3(3f, 3f, 1f), new Vector3(3f, 3f, 3f) }, Debug.lines[11]);
		Vector3[][] identityCube = Debug.lines.ToArray();

		Debug.lines.Clear();
		// The overload without a rotation draws the same twelve segments as the identity rotation.
		Draw.Cube(Vector3.one, 2f, Color.red);
		Assert.Equal(identityCube, Debug.lines);
	}

	[Fact]
	public void PositionTimerLogsTheRunFromStartToFinish()
	{
		GameObject runner = Make("Runner");
		GameObject timer = Inactive("Timer", typeof(PositionTimer));
		PositionTimer positionTimer = timer.GetComponent<PositionTimer>();
		positionTimer.target = runner.transform;
		positionTimer.start = Vector3.zero;
		positionTimer.finish = new Vector3(10f, 0f, 0f);
		timer.SetActive(true);

		// At 5 units from the start the timer stays idle; at 1 unit it starts.
		runner.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step();
		Assert.False(positionTimer.timeRunning);

		runner.transform.position = new Vector3(1f, 0f, 0f);
		Engine.Step();
		Assert.True(positionTimer.timeRunning);
		// Halfway through nothing is logged; 1 unit from the finish logs "Time taken: " and stops
		// the timer.
		runner.transform.position = new Vector3(5f, 0f, 0f);
		Engine.Step();
		Assert.DoesNotContain("Time taken", Log);
		runner.transform.position = new Vector3(9f, 0f, 0f);
		Engine.Step();
		Assert.Contains("Time taken: ", Log);
		Assert.False(positionTimer.timeRunning);
	}
}

/// <summary>What a movement component would do with the commands: it keeps them.</summary>
public class CommandRecorder : CoreBehaviour
{
	/// <summary>
	/// Keeps the target of the last MoveCommand and counts JumpCommands, so tests can read what
	/// PlayerInput sent.
	/// </summary>
	public Vector3 target;
	public int jumps;

	protected override void InnerAwake()
	{
		AddActionHandler<MoveCommand>(command => target = command.GetTargetPosition());
		AddActionHandler<JumpCommand>(command => jumps++);
	}
}

public class MovementTests : SceneTest
{
	[Fact]
	public void PlayerInputDrivesTheMoveLogicRelativeToItsForward()
	{
		Services();
		GameObject player = Inactive("Player", typeof(PlayerInput), typeof(PlayerTestMoveLogic), typeof(CommandRecorder));
		player.transform.position = new Vector3(1f, 0f, 0f);
		// Turned 90 degrees about y, the player's forward becomes (1, 0, 0) and its right (0, 0,
		// -1); with both axes at 1, the recorded target (2, 0, -1) is the position (1, 0, 0) plus
		// each of them.
		player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// A timeWarp of 0.5 shows up as Time.timeScale 0.5 after a step.
		player.GetComponent<PlayerTestMoveLogic>().timeWarp = 0.5f;
		player.SetActive(true);
		CommandRecorder recorder = player.GetComponent<CommandRecorder>();

		Input.SetAxis("Vertical", 1f);
		Input.SetAxis("Horizontal", 1f);
		Engine.Step();
		Assert.Equal(new Vector3(2f, 0f, -1f), recorder.target);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0, recorder.jumps);

		// The jump is checked after two steps with Space held.
		Input.SetKey(KeyCode.Space, true);
		Engine.Step(2);
		Assert.Equal(1, recorder.jumps);
	}

	[Fact]
	public void AnimationTestMovesTwoUnitsASecondAndSixWithLeftShift()
	{
		GameObject character = Make("Character", typeof(CharacterController), typeof(Animator), typeof(AnimationTest));
		Animator animator = character.GetComponent<Animator>();

		// With a vertical axis of 1, 50 steps move the character 2 units along z and set Speed to
		// 2.
		Input.SetAxis("Vertical", 1f);
		Engine.Step(50);
		Assert.Equal(2f, character.transform.position.z, 3);
		Assert.Equal(2f, animator.GetFloat("Speed"));

		// Holding LeftShift triples the pace: 6 more units in 50 steps, reaching z 8, with Speed
		// 6.
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Step(50);
		Assert.Equal(8f, character.transform.position.z, 3);
		Assert.Equal(6f, animator.GetFloat("Speed"));

		// Speed follows the axis times the current speed: an axis of -0.5 with shift still held
		// gives -3.
		Input.SetAxis("Vertical", -0.5f);
		Engine.Step();
		Assert.Equal(-3f, animator.GetFloat("Speed"));
	}
}
