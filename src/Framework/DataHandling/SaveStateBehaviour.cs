/*
 * Makes a GameObject savable. In Awake it resolves its prefab name, requires that prefab in
 * Resources and registers with GameData under an id built from its own instance ID. SaveData and
 * LoadData convert between the object and a DataCollection. They cover the transform, Rigidbody
 * and NavMeshAgent, plus any ISavableBehaviour components on the same object.
 */
using System.Linq;
using UnityEngine;

namespace Framework.DataHandling
{
	[System.Serializable]
	[AddComponentMenu("Scripts/Data Handling/SaveStateBehaviour")]

	public class SaveStateBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Left blank, it is taken from the object name.
		/// </summary>
		public string prefabName;

		private DataID dataID;

		protected void Awake()
		{
			if (prefabName.Trim() == string.Empty){
				// Strips the seven-character "(Clone)" suffix, so "Crate(Clone)" becomes "Crate".
				prefabName = this.name.EndsWith("(Clone)") ? this.name.Substring(0, this.name.Length - 7) : this.name;
			}
			
			//Check whether prefab exists...
			if (Resources.Load(prefabName) != null)
			{
				dataID = new DataID(prefabName, this.GetInstanceID());
				GameData.Register(this);
			}
			else
			{
				// Thrown before registering, so such an object is never saved.
				throw new PrefabNotFoundException("SaveStateBehaviour requires a prefab for loading but the prefab '" + prefabName + "' cannot be found in the resources folder.");
			}
		}

		protected void Start()
		{

		}

		public DataID GetDataID()
		{
			return dataID;
		}
		
		protected void Update()
		{
		
		}

		protected void OnDestroy()
		{
				GameData.Deregister(this);
		}

		public DataCollection SaveData()
		{

			DataCollection dataCollection = new DataCollection();

			TransformData transformData = new TransformData(this.transform);
			dataCollection.Add("Transform", transformData);

			if (this.GetComponent<Rigidbody>() != null)
			{
				RigidbodyData rigidbodyData = new RigidbodyData(this.GetComponent<Rigidbody>());
				dataCollection.Add("Rigidbody", rigidbodyData);
			}

			NavMeshAgent navMeshAgent = this.GetComponent<NavMeshAgent>();
			if (navMeshAgent != null)
			{
				NavMeshAgentData navMeshAgentData = new NavMeshAgentData(navMeshAgent);
				dataCollection.Add("NavMeshAgent", navMeshAgentData);
			}
			
			//Find components that implement ISavableBehaviour and save their data.
			ISavableBehaviour[] components = this.GetComponents(typeof(ISavableBehaviour)).Cast<ISavableBehaviour>().ToArray();
			
			for (int i = 0; i < components.Length; i++)
			{
				//Merge the dictionaries with Linq; the first value for each key is kept.
				dataCollection = new DataCollection (dataCollection.Concat (components[i].SaveData ()).GroupBy (d => d.Key).ToDictionary (d => d.Key, d => d.First ().Value));
			}

			return dataCollection;
		}

		public void LoadData(DataCollection data)
		{
			//Always restore Transform; all BaseObjects will have this.
			TransformData transformData = (TransformData)data["Transform"];
			transformData.ToTransform(this.transform);
			
			//Restore rigidbody if there is one.
			if (this.GetComponent<Rigidbody>() != null)
			{
				RigidbodyData rigidbodyData = (RigidbodyData)data["Rigidbody"];
				rigidbodyData.ToRigidbody(this.GetComponent<Rigidbody>());
			}

			//Restore NavMeshAgent if it is there...
			NavMeshAgent navMeshAgent = this.GetComponent<NavMeshAgent>();
			if (navMeshAgent != null)
			{
				NavMeshAgentData navMeshAgentData = (NavMeshAgentData)data["NavMeshAgent"];
				navMeshAgentData.ToNavMeshAgent(navMeshAgent);
			}		

			//Restore components that implement ISavableBehaviour.
			ISavableBehaviour[] components = this.GetComponents(typeof(ISavableBehaviour)).Cast<ISavableBehaviour>().ToArray();
			
			for (int i = 0; i < components.Length; i++)
			{
				// Each ISavableBehaviour receives the whole collection, including other
				// components' keys.
				components[i].LoadData(data);
			}
		}

	}
}
