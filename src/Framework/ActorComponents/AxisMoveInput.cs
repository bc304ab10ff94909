using UnityEngine;

using Framework.Entities;


namespace Framework.ActorComponents
{
	/// <summary>
	/// Carries axis input: x forward, y up, z left.
	/// </summary>
	public class AxisMoveInput : CoreAction
	{
		private Vector3 inputVector;

		public AxisMoveInput(CoreBehaviour sender, Vector3 inputVector) : base(sender)
		{
			this.inputVector = inputVector;
		}

		public Vector3 GetInputVector()
		{
			return inputVector;
		}
	}
}
