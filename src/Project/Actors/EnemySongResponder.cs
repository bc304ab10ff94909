/*
 * Freezes an enemy for the time a song asks. The first SongEffectAction sends ExposeFreeze(true)
 * and starts freezeTimer; InnerUpdate counts it up, and on completion sends ExposeFreeze(false)
 * and drops the timer.
 */
using Project.Player;

using Framework.Entities;
using Framework.InteractionSystem;

namespace Project.Actors {
	public class EnemySongResponder : SongResponder {

		Framework.Utility.UnityTimer freezeTimer;

		protected override void InnerAwake () {
			AddActionHandler<PowerMelody.SongEffectAction>(Freeze);
		}

		protected override void InnerUpdate () {
			if(freezeTimer != null) {
				if(!freezeTimer.IsComplete()) {
					freezeTimer.Advance();
				}

				if(freezeTimer.IsComplete()) {
					Interact(new ExposeFreeze(false));
					freezeTimer.Reset();
					freezeTimer = null;
				}
			}
		}

		new void Freeze(PowerMelody.SongEffectAction action) {
		    // A song during an active freeze neither restarts nor extends it.
		    if (freezeTimer == null) {
				Interact(new ExposeFreeze(true));
				freezeTimer = new Framework.Utility.UnityTimer(action.freezeTime, false);
            }
		}

		public class ExposeFreeze : CoreAction {
			public bool freeze;

			public ExposeFreeze(bool freeze) {
				this.freeze = freeze;
			}
		}
	}
}
