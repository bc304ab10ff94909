/*
 * Contract for item instances: a definition that can be replaced, an owner GameObject, and hooks
 * for entering and leaving an inventory.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
    public interface Itemlike : ItemDefinitionlike
    {
        void SetDefinition(ItemDefinitionlike definition);

        GameObject GetOwner();

        void SetOwner(GameObject owner);

        void LeaveInventory();

        void EnterInventory();
    }
}
