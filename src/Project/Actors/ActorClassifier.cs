/*
 * Tags an actor with a team number and sends it back to where it stood at Awake whenever a
 * ResetLevelAction arrives. It subscribes to that action on the located ActionMediator and also
 * registers a local handler for it.
 */
using System;
using Framework.Entities;
using UnityEngine;
using Framework.Sharing;
using Framework.InteractionSystem;
using Framework.Debugging;
using Framework.Extensions;
using Project.Player;
using Project.Sound;

namespace Project.Actors {
	public class ActorClassifier : CoreBehaviour {

		public int teamNumber;

		Vector3 startPosition;


		protected override void InnerAwake () {
			ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<PlayerDeathHandler.ResetLevelAction>(this);
			AddActionHandler<PlayerDeathHandler.ResetLevelAction>(Reset);

			startPosition = transform.position;
		}

		protected override void InnerUpdate () {
		}

		void Reset(PlayerDeathHandler.ResetLevelAction action) {
			transform.position = startPosition;
		}
	}
}
