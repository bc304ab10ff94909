/*
 * Two actions passed between components: MoveCommand carries a world target position, and
 * JumpCommand carries nothing beyond its type, which is what Receive uses to pick a handler.
 */
using UnityEngine;

using Framework.Entities;
using Framework.InteractionSystem;


namespace Framework.ActorComponents
{
	public class MoveCommand : CoreAction
	{
		private Vector3 targetPosition;
		
		public MoveCommand(CoreBehaviour sender, Vector3 targetPosition) : base(sender) 
		{
			this.targetPosition = targetPosition;
		}

		public Vector3 GetTargetPosition()
		{
			return targetPosition;
		}
	}

	public class JumpCommand : CoreAction
	{
		public JumpCommand(CoreBehaviour sender) : base(sender)
		{
		}
	}
}
