using UnityEngine;

using Framework.Entities;


namespace Framework.ActorComponents
{
	/// <summary>
	/// Sent by the component whose transform movement is relative to; GetReference casts the
	/// sender back.
	/// </summary>
	public class ExposeForwardReference : CoreAction
	{
		public ExposeForwardReference(CoreBehaviour sender) : base(sender)
		{
		}

		public Transform GetReference()
		{
			return ((CoreBehaviour)GetSender()).transform;
		}
	}
}
