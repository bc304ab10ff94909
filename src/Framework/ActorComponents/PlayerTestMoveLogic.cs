/*
 * Turns input actions into commands for the same entity. AxisMoveInput stores an input vector, and
 * ExposeForwardReference supplies the transform that orients it. Each frame, a MoveCommand toward
 * the offset position is sent to the object's own components, and JumpInput is forwarded as a
 * JumpCommand. The component also forces Time.timeScale to timeWarp and saves and loads that
 * value.
 */
using UnityEngine;

using Framework.Entities;
using Framework.InteractionSystem;
using Framework.GuardianSaveSystem;

namespace Framework.ActorComponents
{
	[AddComponentMenu("Scripts/Framework/Experiments/Actor Components/Player Test Move Logic")]
	public class PlayerTestMoveLogic : CoreBehaviour, Savable
	{
		public Vector3 inputVector;
		private Transform forwardReference;
		
		public float timeWarp = 1.0f;
		
		/// <summary>
		/// Handlers are registered here because AddActionHandler logs an error once Awake has
		/// finished, and siblings read actionMap in Start.
		/// </summary>
		protected override void InnerAwake()
		{
			AddActionHandler<AxisMoveInput>(Move);
			AddActionHandler<JumpInput>(Jump);
			AddActionHandler<ExposeForwardReference>(SetFowardReference);
		}
		
		protected override void InnerUpdate()
		{
			// A timeWarp restored by Load takes effect on the next frame.
			if(Time.timeScale != timeWarp)
				Time.timeScale = timeWarp;
			
			// forwardReference is dereferenced here, so it must arrive through
			// ExposeForwardReference before the first update. Input x goes along forward, y along
			// up and z against right: input (1,0,1) targets one unit ahead and one unit to the
			// left.
			SelfInteract(new MoveCommand(this, transform.position + forwardReference.forward * inputVector.x + forwardReference.up * inputVector.y - forwardReference.right * inputVector.z));
		}
		
		private void Move(AxisMoveInput action)
		{
			inputVector = action.GetInputVector();
		}
		
		private void Jump(JumpInput action)
		{
			SelfInteract(new JumpCommand(this));
		}
		
		private void SetFowardReference(ExposeForwardReference action)
		{
			forwardReference = action.GetReference();
		}
		
		#region Save/Load
		public ObjectDataMap Save(ObjectDataMap data)
		{
			data.Add("TimeWarp", timeWarp);
			
			return data;
		}

		public void Load(ObjectDataMap data)
		{
			timeWarp = data.Get<float>("TimeWarp");
		}
		#endregion
	}
}
