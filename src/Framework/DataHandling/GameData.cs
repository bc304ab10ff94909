/*
 * Saves and restores every registered SaveStateBehaviour under Application.dataPath/Data. A
 * "header" file holds the DataID array, and each object's DataCollection goes to a file named by
 * its instance ID. Load first reconciles the scene with the header, destroying objects it lacks
 * and recreating saved ones from prefabs. Only then does it load each registered object's own
 * file.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Framework.Utility;

namespace Framework.DataHandling
{

	public class GameData
	{
		
		public static string path = Application.dataPath + "/Data/";
		
		/// <summary>
		/// Filled by SaveStateBehaviour in Awake and emptied in OnDestroy; header order follows
		/// registration order.
		/// </summary>
		private static List<SaveStateBehaviour> gameObjects = new List<SaveStateBehaviour>();
		
		//Registration process.
		public static void Register(SaveStateBehaviour gameObject)
		{
			gameObjects.Add(gameObject);
			Debug.Log("Registered GameObject ID: " + gameObject.GetInstanceID() + ", with GameData.");
		}
		public static void Deregister(SaveStateBehaviour gameObject)
		{
			gameObjects.Remove(gameObject);
			Debug.Log("Deregistered GameObject ID: " + gameObject.GetInstanceID() + ", from GameData.");
		}
		
		//Save registered gameObjects.
		public static void Save()
		{
			SaveHeader();

			for (int i = 0; i < gameObjects.Count; i++)
			{
				SaveGameObject(gameObjects[i]);
			}

			Debug.Log("Saved game.");
		}	

		private static void SaveHeader()
		{							
			// FileMode.Create replaces any earlier header; the Data folder must already exist.
			FileStream FS = new FileStream(path + "header", FileMode.Create);
			BinaryFormatter BF = new BinaryFormatter();
			
			BF.Serialize(FS, gameObjects.Select(i => i.GetDataID()).ToArray());

			FS.Flush();
			FS.Close();
		}
		
		private static void SaveGameObject(SaveStateBehaviour gameObject)
		{
			//Create a dataCollection.
			DataCollection dataCollection = gameObject.SaveData();

			//Save dataCollection using the serializer.
			FileStream FS = new FileStream(path + gameObject.GetInstanceID(), FileMode.Create);
			BinaryFormatter BF = new BinaryFormatter();
			
			BF.Serialize(FS, dataCollection);
			
			FS.Flush();
			FS.Close();
		}
		
		//Load registered gameObjects.
		public static void Load()
		{			
			LoadHeader();

			for (int i = 0; i < gameObjects.Count; i++)
			{
				LoadGameObject(gameObjects[i]);
			}
						
			Debug.Log("Loaded game.");
		}

		private static void LoadHeader()
		{						
			// Needs a header from an earlier Save; a missing file throws here and is not caught.
			FileStream FS = new FileStream(path + "header", FileMode.Open);
			BinaryFormatter BF = new BinaryFormatter();
			BF.Binder = new SaveFileBinder();
			
			DataID[] dataIDs;
			using (FS)
			{
				dataIDs = (DataID[])BF.Deserialize(FS);
				
				FS.Flush();
				FS.Close();
			}

			DataID[] currentDataIDs = gameObjects.Select(i => i.GetDataID()).ToArray();

			// Except compares by id only, and instance IDs are runtime values, so a scene object
			// whose ID is absent from the header is destroyed and each saved ID absent from the
			// scene is rebuilt.
			DataID[] toRestore = dataIDs.Except(currentDataIDs).ToArray();
			DataID[] toDestroy = currentDataIDs.Except(dataIDs).ToArray();

			//Removes extra dynamic objects.
			for (int i = 0; i < toDestroy.Length; i++)
			{
				SaveStateBehaviour gameObject = gameObjects.Find(j => j.GetInstanceID() == toDestroy[i].GetID());
				// Destroying runs OnDestroy, which removes the object from gameObjects before Load
				// iterates the list.
				if (gameObject != null)
					GameObject.DestroyImmediate(gameObject.gameObject);
			}
					

			//Restores destroyed dynamic objects.
			for (int i = 0; i < toRestore.Length; i++)
			{
				//Instantiate prefab attached to SaveStateBehaviour
				string prefabName = toRestore[i].GetPrefabName();
				GameObject prefab = (GameObject)Resources.Load(prefabName);
                        
				// Instantiate runs Awake on the copy, which registers it under a new instance ID.
				SaveStateBehaviour instantiatedObject = (SaveStateBehaviour)GameObject.Instantiate(prefab).GetComponent(typeof(SaveStateBehaviour));

				int instanceID = toRestore[i].GetID();

				using (FS = new FileStream(path + instanceID, FileMode.Open))
				{
					instantiatedObject.LoadData((DataCollection)BF.Deserialize(FS));
					FS.Close();
				}
                
				//Saved again under its new ID, which the header lists from now on.
				SaveGameObject(instantiatedObject);
			}

			// Rewritten so the header matches the registry, including the new IDs of restored
			// objects.
			SaveHeader();
		}
		
		private static void LoadGameObject(SaveStateBehaviour gameObject)
		{
			try
			{
				//Load dataCollection using the serializer.
				using (FileStream FS = new FileStream(path + gameObject.GetInstanceID(), FileMode.Open))
				{
					BinaryFormatter BF = new BinaryFormatter();
					BF.Binder = new SaveFileBinder();
					
					DataCollection data = (DataCollection)BF.Deserialize(FS);
					gameObject.LoadData(data);

					FS.Flush();
					FS.Close();
				}
			}
			catch (IOException)
			{
				// FileNotFoundException is an IOException, so a missing file leaves the object
				// unchanged instead of aborting the load.
				Debug.Log("The file: " + path + gameObject.GetInstanceID() + " is not current available.");
			}			
		}

	}
}
