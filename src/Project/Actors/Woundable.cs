/*
 * Counts hits on an actor and reports its death. A HurtAction adds a wound only when the grace
 * timer is complete, the sender's team differs and the actor has a Rigidbody, which also receives
 * a knockback push. Reaching maxWounds sends DeadAction, which the death handlers act on. A
 * HealAction takes one wound back, and a global ResetLevelAction clears them all.
 */
using Framework.Entities;
using UnityEngine;
using Framework.Extensions;

using Project.Actors;
using Project.Triggers;
using Project.Player;

namespace Project.Actors {
	public class Woundable : CoreBehaviour {
		public int maxWounds = 1;

		public float hurtGraceTime = 1f;

		public int wounds;

		Framework.Utility.UnityTimer hurtTimer;

		ActorClassifier classifier;

		protected override void InnerAwake () {
			AddGlobalActionHandler<PlayerDeathHandler.ResetLevelAction>(this, Reset);
			AddActionHandler<HurtAction>(Hurt);
			AddActionHandler<HealAction>(Heal);

			// Starts complete so the first hit counts; each counted hit then restarts the
			// hurtGraceTime window.
			hurtTimer = new Framework.Utility.UnityTimer(hurtGraceTime, true);

			classifier = GetComponent<ActorClassifier>();
		}

		protected override void InnerUpdate () {
			if(!hurtTimer.IsComplete()) {
				hurtTimer.Advance();
			}
		}

		protected virtual void Hurt(HurtAction action) {
			Debug.Log ("Hurt");
			// A sender with no ActorClassifier counts as team -1.
			int opposingTeam = -1;

			ActorClassifier attacker = action.GetSender ().GetGameObject().GetComponent<ActorClassifier>();

			if(attacker != null) {
				opposingTeam = attacker.teamNumber;
			}

			if(hurtTimer.IsComplete() && opposingTeam != classifier.teamNumber) {
				hurtTimer.Reset();

				Rigidbody rigidbody = GetComponent<Rigidbody>();

				if(rigidbody != null) {
					// The push grows with distance from the source: own position (0,0,0), source
					// (2,0,0) and attackForce 20 give (-40,0,0).
					rigidbody.AddForce((transform.position - action.sourcePosition) * action.attackForce);
					wounds++;

					if(GetComponent<PlayerInput>() != null) {
						Announce(new PlayerInput.PlayerHurtAction ());
					}

					Debug.Log(name + " hurt by: " + action.GetSender().GetGameObject().name);

					// Each further counted hit at or past maxWounds sends DeadAction again; both
					// death handlers guard against this with their dead flag.
					if(wounds >= maxWounds) {
						Interact (new DeadAction());
					}
				}
			}
		}

		void Heal (HealAction action) {
			if (wounds > 0) {
				wounds--;
			}
		}

		void Reset(PlayerDeathHandler.ResetLevelAction action) {
			wounds = 0;
		}

		public class HurtAction : CoreAction {
			public float attackForce;
			public Vector3 sourcePosition;

			public HurtAction(CoreBehaviour sender, float attackForce, Vector3 sourcePosition) : base(sender) {
				this.attackForce = attackForce;
				this.sourcePosition = sourcePosition;
			}
		}

		public class HealAction : CoreAction {
			public HealAction () {
			}
		}

		public class DeadAction : CoreAction {
			public DeadAction () {
			}
		}
	}
}
