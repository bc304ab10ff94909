/*
 * Registers a global handler for SoundAction at Awake and passes each action's clip, position and
 * volume to AudioSource.PlayClipAtPoint, which under the stub engine writes a line instead of
 * playing.
 */
using UnityEngine;
using Framework.Entities;

namespace Project.Sound {
	/// <summary>
	/// Plays every announced sound at its position.
	/// </summary>
	public class AudioVisualDirector : CoreBehaviour {

		protected override void InnerAwake () {
			AddGlobalActionHandler<SoundAction>(this, Play);
		}

		void Play (SoundAction action) {
			AudioSource.PlayClipAtPoint(action.clip, action.position, action.volume);
		}

		public class SoundAction : CoreAction {
			public AudioClip clip;
			public Vector3 position;
			public float volume;

			public SoundAction (AudioClip clip, Vector3 position, float volume) {
				this.clip = clip;
				this.position = position;
				this.volume = volume;
			}
		}
	}
}
