/*
 * In Awake, serializes the assigned object with BinaryFormatter into a file named by its instance
 * id, in a Data folder under the application data path, creating the folder first. Pressing F
 * opens that file and flushes it without reading anything.
 */
using Framework.Entities;
using Framework.GuardianSaveSystem;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;

namespace Framework.GuardianSaveSystem
{
	[AddComponentMenu("Scripts/Framework/Guardian Save System/Angel Level Saver")]
	public class AngelLevelSaver : CoreBehaviour
	{
		/// <summary>
		/// This field hides the inherited gameObject property, so every use in this class means the
		/// Inspector-assigned object, not the one this component sits on.
		/// </summary>
		public GameObject gameObject;
		private string path;
		private XmlSerializer serializer;
		
		protected override void InnerAwake()
		{
			// Not the best of save code, but just an experiment anyway.
			path = UnityEngine.Application.dataPath + @"\Data\";
			if(!Directory.Exists(path))
			{
				UnityEngine.Debug.Log("Create directory");
				Directory.CreateDirectory(path);
			}

			// FileMode.Create overwrites any earlier file with the same instance id.
			using(FileStream fs = new FileStream(path + gameObject.GetInstanceID() + ".txt", FileMode.Create))
			{
				BinaryFormatter bf = new BinaryFormatter();
	
				bf.Serialize(fs, gameObject);
				fs.Flush();
			}
		}
		
		protected override void InnerUpdate()
		{
			if(Input.GetKeyDown(KeyCode.F))
			{
				// FileMode.Open throws when no such file exists.
				using(FileStream fs = new FileStream(path + gameObject.GetInstanceID() + ".txt", FileMode.Open))
				{
					fs.Flush();
				}
			}
		}
	}
}
