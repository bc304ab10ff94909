/*
 * Keyboard hooks that save the scene on R and load it on F, each through a new Moment constructed
 * with the same name "Save".
 */
using UnityEngine;

using Framework.Entities;
using Framework.Extensions;


namespace Framework.GuardianSaveSystem
{
	[AddComponentMenu("Scripts/Framework/Guardian Save System/Level Saver")]
	public class LevelSaver : CoreBehaviour
	{
		public int index;
		private string path;
		
		protected override void InnerAwake()
		{
		}
		
		protected override void InnerUpdate()
		{
			if(Input.GetKeyDown(KeyCode.F))
			{
				Log("Loading...");
				LoadLevel();
			}
	
			if(Input.GetKeyDown(KeyCode.R))
			{
				Log("Saving...");
				SaveLevel();
			}
		}
		
		private void SaveLevel()
		{
			Moment moment = new Moment("Save");
			moment.SaveScene();
		}
		
		private void LoadLevel()
		{
			Moment moment = new Moment("Save");
			moment.LoadScene();
		}
		
		/// <summary>
		/// Hides CoreBehaviour's empty Log, so this class's own messages reach the console.
		/// </summary>
		private void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
