using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Framework.DataStructures
{
	/// <summary>
	/// Each key holds a list, so the same value may appear more than once under one key.
	/// </summary>
	public class ListMap<Key, Value> : Dictionary<Key, List<Value>>
	{
		public ListMap() : base() {}

		public void Add(Key key, Value valueToAdd)
		{
			// The list is created on the first Add for a key.
			if (!this.ContainsKey(key))
				base.Add(key, new List<Value>());


			this[key].Add(valueToAdd);
		}

		/// <summary>
		/// A key stays in the map even after its list is empty.
		/// </summary>
		public void Remove(Key key, Value valueToRemove)
		{
			//Remove the valueToRemove from the list associated with key.

			if (this.ContainsKey(key))
			{
				if (this[key].Contains(valueToRemove))
				{
					// List.Remove takes out only the first matching entry.
					this[key].Remove(valueToRemove);
				}
			}
		}

		public void Remove(Value valueToRemove)
		{
			//Iterate through all dictionary lists and remove all instances of the value.
			
			foreach(var keyValuePair in this)
			{
				if (keyValuePair.Value.Contains(valueToRemove))
				{
					// One copy per list is removed; duplicates within a list remain.
					keyValuePair.Value.Remove(valueToRemove);
				}
			}
		}

		public bool Contains(Key key, Value valueToCheckFor)
		{
			//Returns true if the value at the key is contained within.
		
				if (this.ContainsKey(key))
				{
					if (this[key].Contains(valueToCheckFor))
					{
						return true;
					}
				}

			return false;
		}

		public bool Contains(Value valueToCheckFor)
		{
			//Returns true if the value is found anywhere in the Dictionary.
			
			foreach(var keyValuePair in this)
			{
				if (keyValuePair.Value.Contains(valueToCheckFor)) 
				{
					return true;
				}
			}
			
			return false;
		}


	}
}
