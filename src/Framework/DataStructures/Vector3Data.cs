/*
 * Serializable float copy of a Vector3, separate from the DataHandling Vector3Data though
 * identical in shape.
 */
using UnityEngine;
using System;

namespace Framework.DataStructures
{
	[Serializable]
	public class Vector3Data
	{
		public float x;
		public float y;
		public float z;
		
		public Vector3Data(Vector3 vector3)
		{
			x = vector3.x;
			y = vector3.y;
			z = vector3.z;
		}
		
		public Vector3 ToVector3()
		{
			return new Vector3(x, y, z);
		}
	}
}
