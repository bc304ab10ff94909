using System;
using System.Linq;
using Assets.Framework.Classes.Experiments;
using Framework.Entities;
using Framework.Extensions;
using Framework.InteractionSystem;
using Framework.ItemSystem;
using Framework.PlasmaStateSystem;
using Framework.Sharing;
using Framework.StatSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Handlers are matched on the exact action type, so a LoudPing never reaches a Ping handler.
/// </summary>
public class Ping : CoreAction
{
	public Ping(CoreBehaviour sender) : base(sender) { }
}

public class LoudPing : Ping
{
	public LoudPing(CoreBehaviour sender) : base(sender) { }
}

/// <summary>A component that counts the pings it handles; with global on it subscribes to them.</summary>
public class PingCounter : CoreBehaviour
{
	public bool global;
	public int pings;

	/// <summary>
	/// global is read here, so it must be set while the object is still inactive.
	/// </summary>
	protected override void InnerAwake()
	{
		if (global)
			AddGlobalActionHandler<Ping>(this, ping => pings++);
		else
			AddActionHandler<Ping>(ping => pings++);
	}
}

public class PingSender : CoreBehaviour
{
}

public class MessagingTests : SceneTest
{
	[Fact]
	public void ComponentTestReceivesItsOwnStartAction()
	{
		// The log text is matched exactly as ComponentTest writes it.
		Make("Object", typeof(ComponentTest));
		Engine.Step();
		Assert.Contains("Recevied started action.", Log);
	}

	[Fact]
	public void SelfAndDirectInteractReachHandlersOfTheExactType()
	{
		GameObject self = Make("Self", typeof(PingSender), typeof(PingCounter));
		GameObject other = Make("Other", typeof(PingCounter));
		PingSender sender = self.GetComponent<PingSender>();

		Assert.True(sender.SelfInteract(new Ping(sender)));
		Assert.True(sender.DirectInteract(other, new Ping(sender)));
		Assert.False(sender.DirectInteract(other, new LoudPing(sender)));
		Assert.Equal(1, self.GetComponent<PingCounter>().pings);
		Assert.Equal(1, other.GetComponent<PingCounter>().pings);
	}

	[Fact]
	public void ExposedInteractReachesOtherObjectsButNotItsOwn()
	{
		GameObject self = Make("Self", typeof(PingSender), typeof(PingCounter));
		GameObject other = Make("Other", typeof(PingCounter));
		PingSender sender = self.GetComponent<PingSender>();
		// The step runs Start, where the sibling counter exposes its handler.
		Engine.Step();

		// At Start the sibling counter exposed its Ping handler to the sender, but is skipped.
		Assert.True(sender.HasExposedAction<Ping>());
		Assert.False(sender.ExposedInteract(new Ping(sender)));
		Assert.Equal(0, self.GetComponent<PingCounter>().pings);

		// Only after the other object is exposed to the sender can an exposed Ping reach it.
		other.RequestExpose(sender);
		Assert.True(sender.HasExposedComponent(other.GetComponent<PingCounter>()));
		Assert.True(sender.ExposedInteract(new Ping(sender)));
		Assert.Equal(1, other.GetComponent<PingCounter>().pings);
	}
}

public class BroadcastTests : SceneTest
{
	[Fact]
	public void AnnounceReachesEverySubscriber()
	{
		Services();
		// A null subscriber ahead of the others is dropped, and the others still receive.
		ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<Ping>(null);
		GameObject first = Inactive("First", typeof(PingCounter));
		first.GetComponent<PingCounter>().global = true;
		first.SetActive(true);
		// The copy keeps global set and subscribes on its own, so each copy counts one ping.
		GameObject second = Instantiate(first);
		PingSender sender = Make("Sender", typeof(PingSender)).GetComponent<PingSender>();

		Assert.True(sender.Announce(new Ping(sender)));
		Assert.False(sender.Announce(new LoudPing(sender)));
		Assert.Equal(1, first.GetComponent<PingCounter>().pings);
		Assert.Equal(1, second.GetComponent<PingCounter>().pings);
	}

	static GameObject Instantiate(GameObject original)
	{
		return (GameObject)UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity);
	}

	[Fact]
	public void WithoutAProviderTheNullServicesAnswer()
	{
		// No Services call here, so the locators fall back to their null services.
		GameObject counter = Inactive("Counter", typeof(PingCounter));
		counter.GetComponent<PingCounter>().global = true;
		counter.SetActive(true);
		PingSender sender = Make("Sender", typeof(PingSender)).GetComponent<PingSender>();

		Assert.False(sender.Announce(new Ping(sender)));
		Assert.Equal(0, counter.GetComponent<PingCounter>().pings);
		Assert.Contains("A broadcast was attempted on a NullActionMediator.", Log);
		// The null definitions know no items and throw for any name.
		Assert.Throws<ArgumentException>(() => ItemDefinitionsLocator.Get().GetItemDefinition("Sword"));
	}

	[Fact]
	public void NullComponentsHandOutClonesOfOneRegistrationPerType()
	{
		// Each Get returns a fresh clone of the single registration for that type; a second
		// registration, or a type never registered, throws.
		NullComponents nullComponents = new NullComponents();
		NullAttributes nullAttributes = new NullAttributes();
		nullComponents.Register<Attributes>(nullAttributes);

		Attributes first = nullComponents.Get<Attributes>();
		Assert.IsType<NullAttributes>(first);
		Assert.NotSame(nullAttributes, first);
		Assert.NotSame(first, nullComponents.Get<Attributes>());
		Assert.Throws<ArgumentException>(() => nullComponents.Register<Attributes>(new NullAttributes()));
		Assert.Throws<ArgumentException>(() => nullComponents.Get<Inventory>());
	}
}

public class ItemTests : SceneTest
{
	GameObject holder;
	Inventory inventory;

	/// <summary>A holder whose inventory starts with a sword, and the sword's prefab.</summary>
	void Scene(params string[] items)
	{
		Services();
		ItemDefinitionsLocator.Get().AddItemDefinition(new ItemDefinition("Sword", ItemType.Example, "A sword."));
		GameObject prefab = new GameObject("Sword");
		Resources.Register("Sword", prefab);
		prefab.AddComponent<ItemProperties>();
		holder = Inactive("Holder", typeof(Inventory));
		holder.transform.position = new Vector3(1f, 2f, 3f);
		inventory = holder.GetComponent<Inventory>();
		// The item list is read at activation, so it must be set before SetActive.
		inventory.editorItemsToAdd = items;
		holder.SetActive(true);
	}

	[Fact]
	public void DroppingAHeldItemSpawnsItsPrefabWithItsProperties()
	{
		Scene("Sword");
		Itemlike sword = inventory.GetItem("Sword");
		Assert.Equal(holder, sword.GetOwner());

		Assert.True(holder.Interact(new DropItem(inventory, sword)));

		ItemProperties dropped = UnityEngine.Object.FindObjectsOfType<ItemProperties>().Single();
		Assert.Equal(new Vector3(1f, 2f, 3f), dropped.transform.position);
		Assert.Same(sword, dropped.GetItem());
		Assert.Same(inventory, dropped.GetHolder());
		Assert.Equal("Sword", dropped.itemEditorDetails);
		Assert.Null(inventory.GetItem("Sword"));
	}

	[Fact]
	public void PickupAddsAndDroppingAnItemNotHeldDoesNothing()
	{
		Scene();
		// This sword was made for the holder but never added, so dropping it must leave the scene
		// unchanged.
		Itemlike sword = ItemDefinitionsLocator.Get().GetItemDefinition("Sword").CreateItemInstance(holder);

		holder.Interact(new DropItem(inventory, sword));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ItemProperties>());

		holder.Interact(new PickupItem(inventory, sword));
		Assert.Same(sword, inventory.GetItem("Sword"));
	}

	[Fact]
	public void AnUnknownEditorItemThrowsAtAwake()
	{
		// The exception thrown during Awake reaches the test as this log message.
		Scene("Shield");
		Assert.Contains("An item definition with name: Shield does not exist.", Log);
	}
}

public class StatTests : SceneTest
{
	static float Value(GameObject actor, StatType.Id id)
	{
		return actor.GetComponent<Attributes>().GetStat(id).GetValue();
	}

	[Fact]
	public void SendModifierChangesTheStat()
	{
		GameObject actor = Make("Actor", typeof(Attributes));
		Attributes attributes = actor.GetComponent<Attributes>();

		// JumpHeight is 1 before the shift of 2, so it reads 3. Example stays at 5 because no
		// modifier touched it.
		actor.Interact(new SendModifier(attributes, StatType.JumpHeight, new ShiftModifier(2)));

		Assert.Equal(3f, Value(actor, StatType.JumpHeight));
		Assert.Equal(5f, Value(actor, StatType.Example));
	}

	[Fact]
	public void AStatEffectLastsItsTimeThenTheStatIsBack()
	{
		GameObject actor = Make("Actor", typeof(Attributes));
		Attributes attributes = actor.GetComponent<Attributes>();
		actor.Interact(new ApplyStatEffect(attributes, new StatEffect(StatType.WalkSpeed, new ScaleModifier(3), 1f)));

		// 45 steps is 0.9 s and 55 steps is 1.1 s, on either side of the 1 s effect.
		Engine.Step(45);
		Assert.Equal(3f, Value(actor, StatType.WalkSpeed));
		Engine.Step(10);
		Assert.Equal(1f, Value(actor, StatType.WalkSpeed));
	}

	GameObject Consumable(bool type)
	{
		GameObject consumable = Inactive("Consumable", typeof(ExperimentalConsumable), typeof(Collider));
		consumable.GetComponent<ExperimentalConsumable>().type = type;
		consumable.GetComponent<Collider>().isTrigger = true;
		consumable.SetActive(true);
		return consumable;
	}

	[Fact]
	public void AConsumableDoublesWalkSpeedForThreeSecondsAndGoes()
	{
		GameObject consumable = Consumable(true);
		GameObject actor = Make("Actor", typeof(Attributes), typeof(Rigidbody), typeof(Collider));

		Engine.Step();
		Assert.True(consumable == null);
		Assert.Equal(2f, Value(actor, StatType.WalkSpeed));
		// After 146 steps (2.92 s) the speed is still doubled, and after 156 steps (3.12 s) it is
		// back to 1.
		Engine.Step(145);
		Assert.Equal(2f, Value(actor, StatType.WalkSpeed));
		Engine.Step(10);
		Assert.Equal(1f, Value(actor, StatType.WalkSpeed));
	}

	[Fact]
	public void AConsumableGivesAnExtraJumpOnlyToAnObjectWithAttributes()
	{
		GameObject consumable = Consumable(false);
		// A body without Attributes leaves the consumable in place.
		Make("Rock", typeof(Rigidbody), typeof(Collider));
		Engine.Step();
		Assert.True(consumable != null);

		GameObject actor = Make("Actor", typeof(Attributes), typeof(Rigidbody), typeof(Collider));
		Engine.Step();
		Assert.True(consumable == null);
		Assert.Equal(2f, Value(actor, StatType.MaxJumpCount));
	}
}

public class Go : Spark { }

public class Back : Spark { }

public class Leap : CoreAction { }

/// <summary>A component driven by a state machine: idle until a Leap, then jumping.</summary>
public class Jumper : CoreBehaviour
{
	public static readonly State Idle = new State("Idle");
	public static readonly State Jumping = new State("Jumping");

	/// <summary>
	/// The states are static and shared by every Jumper, so their transition is set only once,
	/// here.
	/// </summary>
	static Jumper()
	{
		Idle.SetTransition<Leap>(Jumping);
	}

	protected override void InnerAwake()
	{
		SetInitialState(Idle);
	}

	public void Leap()
	{
		TransformState(new Leap());
	}
}

public class StateMachineTests : SceneTest
{
	[Fact]
	public void AComponentChangesStateOnTheUpdateAfterTransformState()
	{
		Jumper jumper = Make("Jumper", typeof(Jumper)).GetComponent<Jumper>();
		Assert.True(jumper.HasState(Jumper.Idle));

		// TransformState only queues the Leap; the state changes on the next update.
		jumper.Leap();
		Assert.True(jumper.HasState(Jumper.Idle));
		Engine.Step();
		Assert.Equal(new Statelike[] { Jumper.Jumping }, jumper.GetState());
	}

	[Fact]
	public void SubstatesTakeTheirSuperstatesTransitionsAndEnterAndExitInOrder()
	{
		string trace = "";
		State root = new State("Root");
		State walking = new State("Walking", root, () => trace += "+Walking", null, () => trace += "-Walking");
		State step = new State("Step", walking, () => trace += "+Step", null, () => trace += "-Step");
		State resting = new State("Resting", root, () => trace += "+Resting");
		walking.SetInitialStates(step);
		walking.SetTransition<Back>(resting);
		resting.SetTransition<Go>(walking);

		StateMachine machine = new StateMachine();
		machine.SetInitialState(walking);
		Assert.True(machine.HasState(step) && machine.HasState(walking) && machine.HasState(root));

		machine.Ignite(new Back());
		machine.Update();
		Assert.Equal(new Statelike[] { resting }, machine.GetState());
		// Walking exits before its substate Step, while on entry Walking enters before Step.
		Assert.Equal("-Walking-Step+Resting", trace);

		trace = "";
		machine.Ignite(new Go());
		// The second Go finds Walking, which has no Go transition, so it changes nothing.
		machine.Ignite(new Go());
		machine.Update();
		Assert.Equal(new Statelike[] { step }, machine.GetState());
		Assert.Equal("+Walking+Step", trace);
	}

	[Fact]
	public void AConditionHoldsATransitionBack()
	{
		bool open = false;
		State closed = new State("Closed");
		State opened = new State("Opened");
		closed.SetTransition<Go>(opened, () => open);
		StateMachine machine = new StateMachine();
		machine.SetInitialState(closed);

		machine.Ignite(new Go());
		machine.Update();
		Assert.True(machine.HasState(closed));

		open = true;
		machine.Ignite(new Go());
		machine.Update();
		Assert.True(machine.HasState(opened));
		Assert.False(machine.HasState(closed));
	}

	[Fact]
	public void OrthogonalRegionsMoveApart()
	{
		State both = new State("Both");
		State left = new State("Left", both);
		State leftDone = new State("LeftDone", both);
		State right = new State("Right", both);
		State rightDone = new State("RightDone", both);
		both.SetInitialStates(left, right);
		left.SetTransition<Go>(leftDone);
		right.SetTransition<Back>(rightDone);
		StateMachine machine = new StateMachine();
		machine.SetInitialState(both);

		machine.Ignite(new Go());
		machine.Update();
		// Only the left region moves, and its new state is listed after the right region's
		// unchanged one.
		Assert.Equal(new Statelike[] { right, leftDone }, machine.GetState());

		machine.Ignite(new Back());
		machine.Update();
		Assert.Equal(new Statelike[] { leftDone, rightDone }, machine.GetState());
	}
}
