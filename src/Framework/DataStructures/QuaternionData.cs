/*
 * The same float copy of a rotation as in Framework.DataHandling, but a distinct type, so values
 * of one cannot be cast to the other.
 */
using UnityEngine;
using System;

namespace Framework.DataStructures
{
	[Serializable]
	public class QuaternionData
	{
		public float x;
		public float y;
		public float z;
		public float w;
		
		public QuaternionData(Quaternion quaternion)
		{
			x = quaternion.x;
			y = quaternion.y;
			z = quaternion.z;
			w = quaternion.w;
		}
		
		public Quaternion ToQuaternion()
		{
			return new Quaternion(x, y, z, w);
		}
	}
}
