/*
 * Gives a GameObject a save identity made of an id and a prefab name. It collects state from every
 * Savable component on the object into one shared ObjectDataMap, and later hands that map back to
 * them. The marker is itself Savable and contributes the transform and any Rigidbody.
 */
using UnityEngine;
using Framework.Entities;
using Framework.DataStructures;

namespace Framework.GuardianSaveSystem
{
  public class SaveMarker : CoreBehaviour, Savable
  {
    public int id;
    public string prefabName;

    public ObjectDataMap SaveComponents()
    {
      // This includes the marker itself, since it implements Savable.
      Component[] components = GetComponents( typeof( Savable ) );
      ObjectDataMap data = new ObjectDataMap( id, prefabName );
      data.SetComponents( components );
      for ( int i = 0; i < components.Length; i++ )
      {
        ( (Savable) components[i] ).Save( data );
      }
      return data;
    }

    public void LoadComponents( ObjectDataMap data )
    {
      Component[] components = GetComponents( typeof( Savable ) );
      for ( int i = 0; i < components.Length; i++ )
      {
        ( (Savable) components[i] ).Load( data );
      }
    }

    public ObjectDataMap Save( ObjectDataMap data )
    {
      if ( transform != null )
      {
        data.Add( "Transform", new TransformData( transform ) );
      }
      if ( GetComponent<Rigidbody>() != null )
      {
        data.Add( "Rigidbody", new RigidbodyData( GetComponent<Rigidbody>() ) );
      }
      return data;
    }

    public void Load( ObjectDataMap data )
    {
      // Keys absent from the map are skipped, so data saved without a Rigidbody leaves the current
      // Rigidbody untouched.
      if ( data.ContainsKey( "Transform" ) )
      {
        data.Get<TransformData>( "Transform" ).ToTransform( transform );
      }
      if ( data.ContainsKey( "Rigidbody" ) )
      {
        data.Get<RigidbodyData>( "Rigidbody" ).ToRigidbody( GetComponent<Rigidbody>() );
      }
    }

    protected override void InnerAwake()
    {
      // The id matches markers against saved entries. One set in the scene is kept, so it still
      // matches after a reload or restart; else it is this run's instance id.
      if ( id == 0 )
      {
        id = gameObject.GetInstanceID();
      }
      if ( string.IsNullOrEmpty( prefabName ) )
      {
        // Unity appends "(Clone)" to instantiated copies; stripping it, e.g. "Crate(Clone)" to
        // "Crate", gives the Resources name that Moment uses to respawn the object.
        if ( gameObject.name.Length > 7 && gameObject.name.Substring( gameObject.name.Length - 7, 7 ) == "(Clone)")
        {
          prefabName = gameObject.name.Substring( 0, gameObject.name.Length - 7 );
          return;
        }
        prefabName = gameObject.name;
      }
    }
  }
}
