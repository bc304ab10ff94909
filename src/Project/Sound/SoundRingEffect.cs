using UnityEngine;
using Framework.Entities;
using Framework.Utility;

namespace Project.Sound {
	/// <summary>
	/// Grows its object to scale over time seconds, then destroys it.
	/// </summary>
	public class SoundRingEffect : CoreBehaviour {
		public float scale = 1f;
		public float time = 1f;

		UnityTimer growTimer;

		Vector3 startScale;

		/// <summary>
		/// Read at Start, so values set right after Instantiate are used.
		/// </summary>
		protected override void InnerStart () {
			growTimer = new UnityTimer(time, false);
			startScale = transform.localScale;
		}

		protected override void InnerUpdate () {
			growTimer.Advance();
			transform.localScale = Vector3.Lerp(startScale, Vector3.one * scale, growTimer.GetCurrent() / growTimer.GetEnd());

			if(growTimer.IsComplete()) {
				Destroy(gameObject);
			}
		}
	}
}
