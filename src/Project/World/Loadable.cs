/*
 * Moves an object into and out of the world. At start it records its resting position, drops
 * loadDownDistance below it, hides its renderer and announces itself to WorldLoader. Each
 * LateUpdate then eases it up to rest while loaded, or down and out of sight while not;
 * WorldLoader switches loaded through SetLoaded.
 */
using Framework.Entities;
using UnityEngine;

namespace Project.World
{
    public class Loadable : CoreBehaviour
    {
        /// <summary>
        /// The lerp factor is Time.deltaTime times this value: with 10 at 60 frames per second,
        /// each frame covers about one sixth of the remaining distance.
        /// </summary>
        public float loadTime = 10;
        public float unloadTime = 5;
        /// <summary>
        /// How far below the resting position the object sits while unloaded.
        /// </summary>
        public float loadDownDistance = 10;

        private Vector3 truePosition;
        private Renderer renderer;
        public bool loaded;
        /// <summary>
        /// Offset from the parent captured at Start, so the resting position follows a parent that
        /// moves.
        /// </summary>
        private Vector3 localOffset;

        /// <summary>
        /// Returns the resting position, which WorldLoader measures against a load origin; before
        /// Start runs it is Vector3.zero.
        /// </summary>
        public Vector3 GetStartPosition()
        {
            return truePosition;
        }

        public void SetLoaded(bool loaded)
        {
            this.loaded = loaded;
        }

        protected override void InnerAwake()
        {
        }

        protected override void InnerStart()
        {
            if (transform.parent != null)
            {
                // Captured before the drop below, so the offset reflects where the object was
                // placed.
                localOffset = transform.position - transform.parent.position;
                truePosition = transform.parent.position + localOffset;
            }
            else
            {
                truePosition = transform.position;
            }

            // The object starts hidden below its resting position until it is loaded.
            Vector3 downPosition = truePosition + Vector3.up * -loadDownDistance;
            transform.position = downPosition;

            // Falls back to a SpriteRenderer; an object with neither still moves, but nothing is
            // hidden or shown.
            renderer = GetComponent<MeshRenderer>();
            if (renderer == null)
            {
                renderer = GetComponent<SpriteRenderer>();
            }
            if (renderer != null)
            {
                renderer.enabled = false;
            }

            // Announced after the drop, so a WorldLoader load always raises the object from below.
            Announce(new WorldLoader.AddLoadableAction(this));
        }

        /// <summary>
        /// Runs after the normal updates, so parent movement from this frame is already in the
        /// resting position.
        /// </summary>
        protected void LateUpdate()
        {
            if (transform.parent != null)
            {
                truePosition = transform.parent.position + localOffset;
            }

            Vector3 downPosition = truePosition + Vector3.up * -loadDownDistance;

            if (loaded)
            {
                // A lerp only closes a fraction of the gap each frame, so once within 0.01 units
                // the position snaps to rest exactly.
                if (Vector3.Distance(transform.position, truePosition) > 0.01f)
                {
                    transform.position = Vector3.Lerp(transform.position, truePosition, Time.deltaTime * loadTime);
                }
                else
                {
                    transform.position = truePosition;
                }

                // The renderer is enabled as soon as loading begins, so the rise is visible.
                if (renderer != null)
                {
                    renderer.enabled = true;
                }
            }
            else
            {
                // Easing stops within 1 unit of the lowered position, and then the renderer is
                // hidden; the object is left up to 1 unit short of it.
                if (Vector3.Distance(downPosition, transform.position) > 1f)
                {
                    transform.position = Vector3.Lerp(transform.position, downPosition, Time.deltaTime * unloadTime);
                }
                else
                {
                    if (renderer != null)
                    {
                        renderer.enabled = false;
                    }
                }
            }
        }
    }
}
