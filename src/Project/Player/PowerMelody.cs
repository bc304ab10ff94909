/*
 * Declares only a nested action whose one field, freezeTime, is set by its constructor.
 */
using Framework.Entities;

namespace Project.Player {
	public class PowerMelody : CoreBehaviour {

		public class SongEffectAction : CoreAction {
			public float freezeTime;

			public SongEffectAction (float freezeTime) {
				this.freezeTime = freezeTime;
			}
		}
	}
}
