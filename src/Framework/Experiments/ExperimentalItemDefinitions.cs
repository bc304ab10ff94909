/*
 * A CoreBehaviour whose InnerAwake is empty, so it registers no action handlers.
 */
using UnityEngine;

using Framework.Entities;

namespace Framework.Experiments
{
	public class ExperimentalItemDefinitions : CoreBehaviour
	{
		
		protected override void InnerAwake()
		{
		}
	}
}
