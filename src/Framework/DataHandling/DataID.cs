/*
 * Pairs a prefab name with an instance id for the save header; equality and hashing use only the
 * id, so LINQ set operations compare entries by id alone.
 */
using System;

namespace Framework.DataHandling
{
	[Serializable]
	public class DataID
	{
		private string prefabName;
		private int id;
		
		public DataID(string prefabName, int id)
		{
			this.prefabName = prefabName;
			this.id = id;
		}
		
		public string GetPrefabName()
		{
			return prefabName;
		}
		
		public int GetID()
		{
			return id;
		}

		public override string ToString()
		{
			return prefabName + " " + id;
		}		

		public override int GetHashCode ()
		{
			return id;
		}

		public override bool Equals (object dataID)
		{			
			return (((DataID)dataID).GetID() == this.GetID());
		}
	}
}
