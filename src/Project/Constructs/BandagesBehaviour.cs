/*
 * A healing pickup that respawns. When an object named Player enters its trigger, it sends that
 * object a HealAction, moves itself 100 units below the origin and restarts refreshTimer. After
 * refreshTime seconds the timer puts the pickup back at its start position.
 */
using UnityEngine;

using Framework.Entities;

using Project.Actors;
using Framework.Extensions;

namespace Project.Constructs {
	public class BandagesBehaviour : CoreBehaviour {

		public float refreshTime = 20f;

		Framework.Utility.UnityTimer refreshTimer;

		Vector3 startPosition;

		protected override void InnerAwake () {
			startPosition = transform.position;
			refreshTimer = new Framework.Utility.UnityTimer(refreshTime, false);
		}

		protected override void InnerUpdate () {
			refreshTimer.Advance();

			if(refreshTimer.IsComplete()) {
				transform.position = startPosition;
			}
		}

		protected void OnTriggerEnter(Collider collider) {
			GameObject other = collider.gameObject;

			Debug.Log("HEALLLY: " + other.name);

			if(other.name == "Player") {
				Debug.Log("Has player");
				other.Interact(new Woundable.HealAction());
				transform.position = Vector3.up * -100f;

				refreshTimer.Reset();
			}
		}
	}
}
