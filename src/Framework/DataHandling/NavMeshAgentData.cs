/*
 * Captures only a NavMeshAgent's velocity, as serializable float fields, and writes it back onto
 * an agent on load.
 */
using System;
using UnityEngine;

namespace Framework.DataHandling
{
	[Serializable]
	public class NavMeshAgentData
	{
		public Vector3Data velocity;
		
		public NavMeshAgentData(NavMeshAgent navMeshAgent)
		{
			velocity = new Vector3Data(navMeshAgent.velocity);
		}
		
		public void ToNavMeshAgent(NavMeshAgent navMeshAgent)
		{
			navMeshAgent.velocity = velocity.ToVector3();
		}
	}
}
