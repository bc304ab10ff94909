/*
 * Fades out and removes the boss after death, as EnemyDeathHandler does for enemies, but on a
 * MeshRenderer's material. The first DeadAction also plays the death sound, spawns a BurstRing
 * effect half a unit above the boss with its SoundRingEffect scale and time set, and destroys
 * barrierToDestroy. Later DeadActions are ignored.
 */
using Framework.Extensions;
using UnityEngine;

using Project.Actors;
using Framework.Entities;
using Project.Sound;
using Project.Triggers;
using Project.Player;

namespace Project.Actors {
	public class LordDeathHandler : CoreBehaviour {
		public float deathHangTime = 2f;

		public AudioClip deathClip;

		public GameObject barrierToDestroy;

		public bool dead;

		Framework.Utility.UnityTimer deathTimer;

		MeshRenderer renderer;
		new Collider collider;

		protected override void InnerAwake () {
			AddActionHandler<Woundable.DeadAction>(Die);

			deathTimer = new Framework.Utility.UnityTimer(deathHangTime, false);

			renderer = transform.RecursivelyFindChild("Visual").GetComponent<MeshRenderer>();
			collider = GetComponent<Collider>();
		}

		protected void LateUpdate () {
			if(dead) {
				deathTimer.Advance();

				// Alpha falls as 1 - current/end, e.g. 0.5 at the halfway point of deathHangTime.
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 1f - (deathTimer.GetCurrent() / deathTimer.GetEnd()));

				collider.enabled = false;
			}

			if(deathTimer.IsComplete()) {
				Destroy(gameObject);
			}
		}

		void Die (Woundable.DeadAction action) {
			if(!dead) {
				Debug.Log("DEATH!");
				Announce (new AudioVisualDirector.SoundAction(deathClip, transform.position, 10f));

				// Resources.Load returns an Object, and this cast needs the BurstRing resource to
				// be a GameObject prefab.
				GameObject ringEffect = (GameObject) Instantiate(Resources.Load("BurstRing"), transform.position + (Vector3.up * 0.5f), Quaternion.LookRotation(Vector3.up));
				ringEffect.GetComponent<SoundRingEffect>().scale = 30;
				ringEffect.GetComponent<SoundRingEffect>().time = 5;

				Destroy(barrierToDestroy);

				dead = true;
			}
		}
	}
}
