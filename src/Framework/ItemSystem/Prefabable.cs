/*
 * Contract for objects that can supply a prefab GameObject.
 */
using UnityEngine;

namespace Framework.ItemSystem
{
    public interface Prefabable
    {
        GameObject GetPrefab();
    }
}
