/*
 * Serializable record of one saved object: its marker id, its prefab name, a map from component
 * instance id to component type, and a string-keyed set of values that Savable components fill and
 * read back.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Framework.GuardianSaveSystem
{
  [System.Serializable]
  public class ObjectDataMap
  {
    public int id;
    public Dictionary<int, Type> components;
    public Dictionary<string, object> data;
    public string prefabName;

    public ObjectDataMap( int id, string prefabName, Dictionary<int, Type> components ) : this( id, prefabName )
    {
      this.components = components;
    }

    public ObjectDataMap( int id, string prefabName )
    {
      this.id = id;
      this.prefabName = prefabName;
      components = new Dictionary<int, Type>();
      data = new Dictionary<string, object>();
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so two components on one object cannot write the
    /// same key.
    /// </summary>
    public void Add( string key, object value )
    {
      data.Add( key, value );
    }

    /// <summary>
    /// Throws KeyNotFoundException for a missing key and InvalidCastException if the stored value
    /// is not a T; call ContainsKey first.
    /// </summary>
    public T Get<T>( string key )
    {
      return (T)data[key];
    }

    public bool ContainsKey( string key )
    {
      return data.ContainsKey( key );
    }

    public int GetId()
    {
      return id;
    }

    public string GetPrefabName()
    {
      return prefabName;
    }

    public void SetComponents( Component[] components )
    {
      this.components = new Dictionary<int, Type>();
      for ( int i = 0; i < components.Length; i++ )
      {
        this.components.Add( components[i].GetInstanceID(), components[i].GetType() );
      }
    }

    public Dictionary<int, Type> GetComponents()
    {
      return components;
    }
  }
}
