using UnityEngine;
using Framework.Entities;
using Framework.ActorComponents;

namespace Project.Player {
	/// <summary>
	/// Sends the player's axis and jump input to its own object; sends none while frozen.
	/// </summary>
	public class PlayerInput : CoreBehaviour {

		bool frozen;

		protected override void InnerAwake () {
			AddGlobalActionHandler<FreezeInputAction>(this, Freeze);
			AddGlobalActionHandler<UnfreezeInputAction>(this, Unfreeze);
		}

		protected override void InnerStart () {
			SelfInteract(new ExposeForwardReference(this));
		}

		/// <summary>
		/// x is forward and z is left, as PlayerTestMoveLogic reads the axis.
		/// </summary>
		protected override void InnerUpdate () {
			Vector3 axis = Vector3.zero;

			if(!frozen) {
				axis = new Vector3(Input.GetAxis("Vertical"), 0f, -Input.GetAxis("Horizontal"));
			}
			SelfInteract(new AxisMoveInput(this, axis));

			if(!frozen && Input.GetKeyDown(KeyCode.Space)) {
				SelfInteract(new JumpInput(this));
			}
		}

		void Freeze (FreezeInputAction action) {
			frozen = true;
		}

		void Unfreeze (UnfreezeInputAction action) {
			frozen = false;
		}

		public class FreezeInputAction : CoreAction {
			public FreezeInputAction () {
			}
		}

		public class UnfreezeInputAction : CoreAction {
			public UnfreezeInputAction () {
			}
		}

		public class PlayerHurtAction : CoreAction {
			public PlayerHurtAction () {
			}
		}
	}
}
