/*
 * Snapshot of a Rigidbody's linear and angular velocity, held as Vector3Data so it can be
 * serialized and written back on load. Other Rigidbody settings are not kept.
 */
using System;
using UnityEngine;

namespace Framework.DataHandling
{
	[Serializable]
	public class RigidbodyData
	{
		public Vector3Data velocity;
		public Vector3Data angularVelocity;
		
		public RigidbodyData(Rigidbody rigidbody)
		{
			velocity = new Vector3Data(rigidbody.velocity);
			angularVelocity = new Vector3Data(rigidbody.angularVelocity);
		}
		
		public void ToRigidbody(Rigidbody rigidbody)
		{
			rigidbody.velocity = velocity.ToVector3();
			rigidbody.angularVelocity = angularVelocity.ToVector3();
		}
	}
}
