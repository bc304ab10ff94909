/*
 * Gives an actor sight of ActorClassifiers on other teams and reports the first one it sees. Each
 * frame UpdateTargets may rebuild the visible list. InnerUpdate then sends ExposeTargetAction with
 * the first target; after forgetTimer counts 2 seconds with nothing visible, it sends
 * ClearTargetAction instead. EnemyChaseMover handles both actions to set and drop its chase
 * target.
 */
using System;
using Framework.Entities;
using UnityEngine;
using Framework.Extensions;
using System.Linq;
using System.Collections.Generic;
using Framework.InteractionSystem;
using Framework.Debugging;

using Project.Actors;
using Project.Triggers;
using Project.Player;
using Project.Sound;

namespace Project.Actors {
    public class BasicEnemySensor : CoreBehaviour {
        public float viewRange = 6f;
        public AudioClip alertClip;

        List<ActorClassifier> targets;

        Framework.Utility.UnityTimer lookTimer;
        Framework.Utility.UnityTimer forgetTimer;

        ActorClassifier actorClassifier;


        protected override void InnerAwake() {
            // A 0.01 s look interval: at 60 frames a second one frame's delta already exceeds it,
            // so the scan runs about every frame.
            lookTimer = new Framework.Utility.UnityTimer(0.01f, false);
            targets = new List<ActorClassifier>();

            actorClassifier = GetComponent<ActorClassifier>();
            forgetTimer = new Framework.Utility.UnityTimer(2f, false);
        }

        protected override void InnerUpdate() {
            UpdateTargets();

            if(targets.Count > 0) {
                Interact(new ExposeTargetAction(targets[0]));
                // Seeing anything restarts the 2-second forget countdown.
                forgetTimer.Reset();
            } else {
                forgetTimer.Advance();

                if(forgetTimer.IsComplete()) {
                    Interact(new ClearTargetAction());
                    forgetTimer.Reset();
                }
            }
        }

        void UpdateTargets() {
            lookTimer.Advance();

            if(lookTimer.IsComplete()) {
                List<ActorClassifier> arrayTargets = new List<ActorClassifier>();

                ActorClassifier[] lastTargets = FindObjectsOfType<ActorClassifier>();

                // Keeps classifiers closer than viewRange and on another team; this actor's own
                // classifier shares its team, so it drops out here.
                lastTargets = lastTargets
                    .Where(i => Vector3.Distance(transform.position, i.transform.position) < viewRange) // Remove distant classifiers
                    .Where(i => !(i.teamNumber == actorClassifier.teamNumber)) // Remove same team classifiers
                .ToArray();

                for(int i = 0; i < lastTargets.Length; i++) {
                    RaycastHit hit;
                    Vector3 origin = transform.position + Vector3.up * 0.5f;
                    Vector3 direction = (lastTargets[i].transform.position + Vector3.up * 0.5f) - origin;

                    // Casts from half a unit up toward the target's matching point against layer 9
                    // only (mask 1 << 9), stopping half a unit short, so a collider within that
                    // distance of the target point does not count. No hit means a clear line of
                    // sight.
                    if(!Physics.Raycast(origin, direction, out hit, Vector3.Distance(origin, lastTargets[i].transform.position + Vector3.up * 0.5f) - 0.5f, 1 << 9)) {
                        Draw.Line(origin, origin + direction, Color.green);
                        arrayTargets.Add(lastTargets[i]);

                        // Alerts on a newly seen target, or on any visible one with a 0.3% chance
                        // per scan.
                        if (!targets.Contains(lastTargets[i]) || UnityEngine.Random.Range(0f, 1f) < 0.003f) {
														Announce (new AudioVisualDirector.SoundAction (alertClip, transform.position, 2f));
                        }
                    }
                }

                // The old list is read above to detect new targets, so it is replaced only after
                // the loop.
                targets.Clear();
                targets.AddRange(arrayTargets);

                lookTimer.Reset();
            }
        }

        public class ExposeTargetAction : CoreAction {
            public ActorClassifier target;

            public ExposeTargetAction(ActorClassifier target) {
                this.target = target;
            }
        }

        public class ClearTargetAction : CoreAction {
            public ClearTargetAction() { }
        }
    }
}
