/*
 * Serializable string-keyed bag of saved component data; the SerializationInfo constructor lets
 * BinaryFormatter rebuild the dictionary when a save file is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Framework.DataHandling
{
	[Serializable]
	public class DataCollection : Dictionary<string, object>
	{	
		public DataCollection() : base() {}
		public DataCollection(Dictionary<string, object> dictionary) : base(dictionary) {}
		public DataCollection(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
