/*
 * Fades out and removes an enemy once it dies. The first DeadAction plays the death sound and sets
 * dead. From then on LateUpdate advances deathTimer, lowers the sprite alpha and disables the
 * collider, and it destroys the object when the timer completes.
 */
using Framework.Extensions;
using UnityEngine;

using Project.Actors;
using Framework.Entities;
using Project.Sound;
using Project.Triggers;
using Project.Player;

namespace Project.Actors {
	public class EnemyDeathHandler : CoreBehaviour {
		public float deathHangTime = 2f;

		public AudioClip deathClip;

		public bool dead;

		Framework.Utility.UnityTimer deathTimer;

		SpriteRenderer renderer;
		new Collider collider;

		protected override void InnerAwake () {
			AddActionHandler<Woundable.DeadAction>(Die);

			deathTimer = new Framework.Utility.UnityTimer(deathHangTime, false);

			renderer = transform.RecursivelyFindChild("Visual").GetComponent<SpriteRenderer>();
			collider = GetComponent<Collider>();
		}

		protected void LateUpdate () {
			if(dead) {
				deathTimer.Advance();

				// Alpha is 1 - current/end: with deathHangTime 2, half a second in gives 0.75.
				renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 1f - (deathTimer.GetCurrent() / deathTimer.GetEnd()));

				collider.enabled = false;
			}

			if(deathTimer.IsComplete()) {
				Destroy(gameObject);
			}
		}

		void Die (Woundable.DeadAction action) {
			if(!dead) {
				Announce (new AudioVisualDirector.SoundAction(deathClip, transform.position, 1f));
				dead = true;
			}
		}
	}
}
