/*
 * Tests that item definitions registered with the ItemDefinitions service create items of the
 * expected class. The constructor registers two definitions with different item types, and Setup
 * fetches the first before each test. TestItem is an Item subclass with empty inventory hooks, and
 * the second definition is expected to produce it.
 */
using Framework.GuardianSaveSystem;
using Framework.ItemSystem;
using Framework.Sharing;
using Framework.Utility;
using Testing.Root;
using UnityEngine;

namespace Testing.ItemSystem
{
    /// <summary>
    /// A minimal Item whose inventory hooks do nothing, so tests can create instances without side
    /// effects.
    /// </summary>
    public class TestItem : Item
    {
        public TestItem(ItemDefinitionlike definition, GameObject owner) : base(definition, owner)
        {
        }

        public override void EnterInventory()
        {
        }

        public override void LeaveInventory()
        {
        }
    }

    public class ItemDefinitionTests : Tests
    {
        private ItemDefinition itemDefinition;

        /// <summary>
        /// Runs once, because Tester builds a single instance and reuses it for every test method.
        /// </summary>
        public ItemDefinitionTests()
        {
            ServiceLocator<ItemDefinitions, NullItemDefinitions>
                .Get()
                .AddItemDefinition(new ItemDefinition("Test", ItemType.Example, "Test item."));

            ServiceLocator<ItemDefinitions, NullItemDefinitions>
                .Get()
                .AddItemDefinition(new ItemDefinition("Test2", ItemType.TestType, "Test item 2."));
        }

        public void Setup()
        {
            // Cast to the concrete ItemDefinition; throws InvalidCastException if the service
            // returns a different ItemDefinitionlike.
            itemDefinition = (ItemDefinition)ServiceLocator<ItemDefinitions, NullItemDefinitions>
                .Get().GetItemDefinition("Test");
        }

        public void Shutdown()
        {
            itemDefinition = null;
        }

        public void CreateItemInstanceTest()
        {
            GameObject go = new GameObject();
            go.name = "CreateItemInstanceTest Object";

            // The new GameObject becomes the owner of the created item.
            Itemlike item = itemDefinition.CreateItemInstance(go);

            Assert(item != null, "Item not null");
            // Compares Type objects with Equals, so a subclass of Item fails this check.
            Assert(item.GetType(), typeof(Item), "Item is type of ExampleItem");
        }

        public void CreateItemInstanceTest_Alternate()
        {
            ItemDefinitionlike alternateDefinition = ServiceLocator<ItemDefinitions, NullItemDefinitions>.Get().GetItemDefinition("Test2");
            GameObject go = new GameObject();
            go.name = "CreateItemInstanceTest_Alternative Object";

            Itemlike item = alternateDefinition.CreateItemInstance(go);

            Assert(item != null, "Item not null");
            // The Test2 definition, with ItemType.TestType, must produce exactly TestItem.
            Assert(item.GetType(), typeof(TestItem), "Item is type of TestItem");
        }
    }
}
