/*
 * Keeps a registry of Loadable objects and drives them through actions. Loadables announce
 * AddLoadableAction at start. LoadFromPositionAction marks every registered Loadable whose resting
 * position is within range as loaded. UnloadAllAtRandomAction sets a flag that the next update
 * turns into a coroutine. The coroutine shuffles the Loadables that are loaded, unloads them a few
 * per frame, then announces FinishedUnloadingAllAction.
 */
using Framework.Entities;
using Framework.InteractionSystem;
using Framework.Sharing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Project.World
{
    public class WorldLoader : CoreBehaviour
    {
        /// <summary>
        /// Sent by each Loadable at Start to register itself.
        /// </summary>
        public class AddLoadableAction : CoreAction
        {
            public Loadable loadable;

            public AddLoadableAction(Loadable loadable)
            {
                this.loadable = loadable;
            }
        }

        /// <summary>
        /// Loads the Loadables whose resting position is strictly closer to position than range.
        /// </summary>
        public class LoadFromPositionAction : CoreAction
        {
            public Vector3 position;
            public float range;

            public LoadFromPositionAction(Vector3 position, float range)
            {
                this.position = position;
                this.range = range;
            }
        }

        /// <summary>
        /// Requests a shuffled, staggered unload of every loaded Loadable.
        /// </summary>
        public class UnloadAllAtRandomAction : CoreAction
        {
        }

        /// <summary>
        /// Announced once the staggered unload has marked every snapshotted Loadable as unloaded.
        /// </summary>
        public class FinishedUnloadingAllAction : CoreAction
        {
        }

        /// <summary>
        /// Filled only by AddLoadable; nothing in this class removes entries.
        /// </summary>
        private List<Loadable> loadables;

        protected override void InnerAwake()
        {
            loadables = new List<Loadable>();

            // Each action type is subscribed on the shared mediator and paired with its local
            // handler.
            ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<AddLoadableAction>(this);
            AddActionHandler<AddLoadableAction>(AddLoadable);

            ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<LoadFromPositionAction>(this);
            AddActionHandler<LoadFromPositionAction>(LoadFromPosition);

            ServiceLocator<ActionMediator, NullActionMediator>.Get().Subscribe<UnloadAllAtRandomAction>(this);
            AddActionHandler<UnloadAllAtRandomAction>(UnloadAllAtRandom);
        }

        /// <summary>
        /// Set by the action handler and consumed in InnerUpdate, so the coroutine starts from the
        /// update loop and not during message delivery.
        /// </summary>
        private bool unloadAllAtRandom;

        protected override void InnerUpdate()
        {
            if (unloadAllAtRandom)
            {
                unloadAllAtRandom = false;
                // The coroutine is started by name, so the method must keep the name
                // UnloadRandomRoutine.
                StartCoroutine("UnloadRandomRoutine");
            }
        }

        private void AddLoadable(AddLoadableAction action)
        {
            loadables.Add(action.loadable);
        }

        private void LoadFromPosition(LoadFromPositionAction action)
        {
            // Only sets loaded to true; Loadables out of range keep their state. With range 10,
            // one 9.9 away loads and one exactly 10 away does not.
            loadables
                .Where((loadable) => { return Vector3.Distance(loadable.GetStartPosition(), action.position) < action.range; })
                .ToList()
                .ForEach((loadable) =>
                {
                    loadable.SetLoaded(true);
                });
        }

        private void UnloadAllAtRandom(UnloadAllAtRandomAction action)
        {
            unloadAllAtRandom = true;
        }

        private IEnumerator UnloadRandomRoutine()
        {
            // A snapshot of the Loadables loaded now; any that become loaded while the routine
            // runs are left alone.
            List<Loadable> randomisedLoadables = loadables
                .Where(i => { return i.loaded == true; })
                .ToList();
            // A Fisher–Yates shuffle swaps each slot with a random slot at or after it; integer
            // Random.Range excludes the upper bound.
            for (int i = 0; i < randomisedLoadables.Count; i++)
            {
                var temp = randomisedLoadables[i];
                int randomIndex = Random.Range(i, randomisedLoadables.Count);
                randomisedLoadables[i] = randomisedLoadables[randomIndex];
                randomisedLoadables[randomIndex] = temp;
            }

            for (int i = 0; i < randomisedLoadables.Count; i++)
            {
                randomisedLoadables[i].SetLoaded(false);
                // Yields after indices 0, 5, 10 and so on: for 12 items the frames unload 1, 5, 5
                // and 1.
                if (i % 5 == 0)
                {
                    yield return null;
                }
            }

            // Announced in the same frame as the last unload, while the Loadables are still
            // sinking.
            Announce(new FinishedUnloadingAllAction());
        }
    }
}
