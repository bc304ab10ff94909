/*
 * A data-free action that PlayerInput sends to its own object when Space goes down.
 */
using Framework.Entities;


namespace Framework.ActorComponents
{
	public class JumpInput : CoreAction
	{
		public JumpInput(CoreBehaviour sender) : base(sender)
		{
		}
	}
}
