/*
 * Contract for item definitions that expose a name, type and description and create item instances
 * for an owning GameObject.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
    public interface ItemDefinitionlike
    {
        string GetName();

        ItemType.Id GetItemType();

        string GetDescription();

        Itemlike CreateItemInstance(GameObject owner);
    }
}
