/*
 * Base for every action that CoreBehaviour dispatches; Receive only accepts subclasses of it, and
 * ToString gives the concrete type name for logs.
 */
using Framework.InteractionSystem;
using Framework.PlasmaStateSystem;


namespace Framework.Entities
{
	public class CoreAction : Action, Sparklike
	{
		protected CoreAction() : base(null)
		{ }
		
		protected CoreAction(CoreBehaviour sender) : base(sender)
		{ }
		
		public override string ToString()
		{
			return GetType().Name;
		}
	}
}
