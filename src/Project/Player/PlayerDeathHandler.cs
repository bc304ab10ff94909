using Framework.Entities;

using Project.Actors;

namespace Project.Player {
	/// <summary>
	/// Answers the player's death with a level reset.
	/// </summary>
	public class PlayerDeathHandler : CoreBehaviour {

		protected override void InnerAwake () {
			AddActionHandler<Woundable.DeadAction>(Die);
		}

		void Die (Woundable.DeadAction action) {
			Announce(new ResetLevelAction());
		}

		public class ResetLevelAction : CoreAction {
			public ResetLevelAction () {
			}
		}
	}
}
