/*
 * Runs the boss encounter in stages. Begin starts a fade-in, during which world pieces are
 * unloaded and input is frozen. When startTimer completes, the LordSpeech dialog starts, and the
 * next UnfreezeInputAction reaching the global handler activates the daemons. After that, the kill
 * mark appears whenever exactly one BasicEnemySensor remains.
 */
using Framework.Entities;
using UnityEngine;
using Framework.Extensions;
using Framework.Utility;

using Project.Triggers;
using Project.Player;
using Project.World;
using Project.Actors;

namespace Project.Actors {
	public class LordBehaviour : CoreBehaviour {
		public float startDuration = 3f;

		public GameObject dialog;
		public GameObject[] daemonsToActivate;
		public GameObject killMark;

		MeshRenderer renderer;

		bool starting;
		bool battleBegun;

		UnityTimer startTimer;

		public void Begin() {
			starting = true;
            
			Announce(new WorldLoader.UnloadAllAtRandomAction ());
			Announce(new PlayerInput.FreezeInputAction ());
		}

		protected override void InnerAwake () {
			// Find references
			AddGlobalActionHandler<PlayerInput.UnfreezeInputAction>(this, BeginBattle);

			renderer = transform.RecursivelyFindChild ("Visual").GetComponent<MeshRenderer>();
			startTimer = new UnityTimer(startDuration, false);
		}

		protected override void InnerStart () {
		}

		protected override void InnerUpdate () {
			if(starting) {
				startTimer.Advance ();

				// Fades alpha from 0 up to 1 as the timer runs; time scale and fixed step are set
				// to 1 and 0.02 on every frame of this phase.
				renderer.material.color = new Color(1f, 1f, 1f, startTimer.GetCurrent() / startTimer.GetEnd());

				Time.timeScale = 1f;
				Time.fixedDeltaTime = 0.02f;
			}

			// The timer advances only while starting, so this fires once per Begin.
			if(startTimer.IsComplete()) {
				Interact(new DialogTrigger.StartDialogAction("LordSpeech"));
				startTimer.Reset();
				starting = false;
			}

			if (battleBegun && FindObjectsOfType<BasicEnemySensor>().Length == 1) {
				killMark.SetActive(true);
				killMark.transform.RecursivelyFindChild ("Visual").GetComponent<Loadable>().loaded = true;
			}
		}

		void BeginBattle (PlayerInput.UnfreezeInputAction action) {
			for(int i = 0; i < daemonsToActivate.Length; i++) {
				daemonsToActivate [i].SetActive (true);
			}

			battleBegun = true;
		}
	}
}
