/*
 * Drives an enemy toward the target its sensor reports and leaps at it when close. Targets and a
 * freeze flag arrive as actions from BasicEnemySensor and EnemySongResponder. Each frame the mover
 * stops if frozen; otherwise it approaches until within attackDistance, then leaps whenever
 * attackTimer is complete, with attackFrequency seconds between leaps. Any collision sends a
 * HurtAction to the other object.
 */
using Framework.ActorComponents;
using UnityEngine;
using Framework.Extensions;

using Project.ActorComponents;
using Project.World;
using Project.Actors;
using Project.Sound;
using Project.Triggers;
using Project.Player;

namespace Project.Actors {
	public class EnemyChaseMover : PhysicsMover {
		public float approachSpeed = 3f;
		public float approachForce = 1f;
		public float attackSpeed = 20f;
		public float attackForce = 20f;
		public float attackFrequency = 3f;
		public float attackDistance = 3f;

		public AudioClip angryClip;

		ActorClassifier target;

		Framework.Utility.UnityTimer attackTimer;

		Transform visual;

		Vector3 startScale;

		Rigidbody rigidbody;

		bool freeze;

		protected override void InnerAwake () {
			AddActionHandler<BasicEnemySensor.ExposeTargetAction>(SetTarget);
			AddActionHandler<BasicEnemySensor.ClearTargetAction>(ClearTarget);
			AddActionHandler<EnemySongResponder.ExposeFreeze>(SetFreeze);

			// Starts complete, so the first leap happens as soon as the target comes within range.
			attackTimer = new Framework.Utility.UnityTimer(attackFrequency, true);

			visual = transform.RecursivelyFindChild("Visual");
			startScale = visual.localScale;

			rigidbody = GetComponent<Rigidbody>();
		}

		protected override void InnerUpdate () {
			if(freeze) {
				Stop(50f);
				// Returning here also skips advancing attackTimer, so the cooldown pauses while
				// frozen.
				return;
			}

			if(target != null) {
				float distance = Vector3.Distance(target.transform.position, transform.position);

				if(distance > attackDistance) {
					MoveToward(target.transform.position, approachSpeed, approachForce);
				} else if(attackTimer.IsComplete()) {
					attackTimer.Reset();
					Announce (new AudioVisualDirector.SoundAction (angryClip, transform.position, 2f));
					LeapToward(target.transform.position, attackForce);
				}

				// Faces the sprite toward the target by mirroring the x scale; a target to the
				// right keeps the original scale.
				if((target.transform.position.x - transform.position.x) > 0) {
					visual.localScale = startScale;
				} else {
					visual.localScale = new Vector3(-startScale.x, startScale.y, startScale.z);  
				}
			}

			if(!attackTimer.IsComplete()) {
				attackTimer.Advance();
			}
		}

		protected void OnCollisionEnter(Collision collision) {
			GameObject other = collision.collider.gameObject;

			// Sent on any contact; Woundable ignores same-team hits and hits during its grace
			// time.
			other.Interact(new Woundable.HurtAction(this, attackForce, transform.position));
		}

		void SetTarget(BasicEnemySensor.ExposeTargetAction action) {
			target = action.target;
		}

		void ClearTarget(BasicEnemySensor.ClearTargetAction action) {
			target = null;
		}

		void SetFreeze(EnemySongResponder.ExposeFreeze action) {
			freeze = action.freeze;
		}
	}
}
