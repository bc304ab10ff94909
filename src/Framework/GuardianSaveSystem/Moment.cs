/*
 * Saves and restores the save-marked objects of Unity scenes under a named moment directory. The
 * moment's own file holds its current scene name and the list of saved scenes. Each saved scene
 * gets its own file holding an ObjectDataMap for every SaveMarker found. SaveScene writes the
 * scene file and then rewrites the moment file. LoadScene reads a scene file back, matches entries
 * to live markers by id, spawns missing objects from Resources and destroys markers that have no
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework.Entities;
using Framework.Utility;

namespace Framework.GuardianSaveSystem
{
  [System.Serializable]
  public class Moment
  {
    string name;
    string currentSceneName;
    List<string> sceneNames;

    Moment previousMoment;

    public Moment() : this ( "Default Moment" )
    {
    }

    /// <summary>
    /// An existing directory is treated as an existing moment, so its stored file is read and only
    /// the scene fields are copied from it. A new directory gets a fresh moment file with an empty
    /// scene list.
    /// </summary>
    public Moment( string name )
    {
      this.name = name;
      string path = UnityFile.GetPath() + this.name + "/";
      if ( !Directory.Exists( path ) )
      {
        Debug.Log( "Creating new moment director: " + path );
        Directory.CreateDirectory( path );
        currentSceneName = Application.loadedLevelName;
        sceneNames = new List<string>();
        UnityFile file = new UnityFile( this.name + "/" + this.name );
        file.Write( this );
      }
      else
      {
        UnityFile file = new UnityFile( this.name + "/" + this.name );
        Moment loadedM = file.Read<Moment>();
        currentSceneName = loadedM.currentSceneName;
        sceneNames = loadedM.sceneNames;
      }
    }

    public bool HasScene( string sceneName )
    {
      return sceneNames.Contains( sceneName );
    }

    public void SaveScene()
    {
      List<ObjectDataMap> dataToSave = new List<ObjectDataMap>();
      foreach ( SaveMarker marker in Object.FindObjectsOfType<SaveMarker>() )
      {
        dataToSave.Add( marker.SaveComponents() );
      }
      // The scene file is written first; the moment file written below then records this scene as
      // current.
      UnityFile file = new UnityFile( name + "/" + Application.loadedLevelName );
      file.Write( dataToSave );
      currentSceneName = Application.loadedLevelName;
      sceneNames.Add( Application.loadedLevelName );

      UnityFile momFile = new UnityFile(name + "/" + name);
      momFile.Write( this );
    }

    public void LoadScene()
    {
      LoadScene( currentSceneName );
    }

    public void LoadScene( string sceneName )
    {
      UnityFile file = new UnityFile( name + "/" + sceneName );
      // If the scene has no saved file, nothing happens, not even a level change.
      if ( file.Exists() )
      {
        if ( Application.loadedLevelName != sceneName )
        {
          Log( "Loading level: " + sceneName );
          Application.LoadLevel( sceneName );
        }
        List<ObjectDataMap> datas = file.Read<List<ObjectDataMap>>();
        SaveMarker[] saveMarkers = Object.FindObjectsOfType<SaveMarker>();
        for ( int i = 0; i < datas.Count; i++ )
        {
          SaveMarker marker = saveMarkers.FirstOrDefault( s => s.id == datas[i].GetId() );
          if ( marker != null )
          {
            marker.LoadComponents( datas[i] );
          }
          else
          {
            Log( "Save Marker not found creating prefab..." );
            Log( "Prefab: " + datas[i].GetPrefabName() );
            // Spawned objects start at the origin until LoadComponents applies their saved
            // transform.
            GameObject newObject = (GameObject) Object.Instantiate(
                Resources.Load( datas[i].GetPrefabName() ),
                Vector3.zero, Quaternion.identity );
            newObject.GetComponent<SaveMarker>().LoadComponents( datas[i] );
          }
        }
        // saveMarkers was gathered before spawning, so only markers that already existed can be
        // destroyed here. For example, saved ids 5 and 9 against live ids 5 and 7 load 5, spawn 9
        // and destroy 7.
        for ( int i = 0; i < saveMarkers.Length; i++ )
        {
          if ( datas.FirstOrDefault( d => d.GetId() == saveMarkers[i].id ) == null )
          {
            Object.Destroy( saveMarkers[i].gameObject );
          }
        }
      }
    }

    void Log( string message )
    {
    }
  }
}
