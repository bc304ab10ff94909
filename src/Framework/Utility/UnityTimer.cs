/*
 * Counts up from 0 by Unity's smoothed frame delta on each Advance call and marks itself complete
 * once the count reaches end. Completion stays set until Reset or SetComplete clears it, and
 * SetEnd does not recheck it.
 */
using System;

namespace Framework.Utility
{
    [Serializable]
    public class UnityTimer
    {
        public string time; //Debug display only

        float end;
        float current;
        bool complete;

        /// <summary>
        /// With startComplete the timer begins at end and already complete, so the first IsComplete
        /// check passes at once, as the attack and hurt cooldowns rely on.
        /// </summary>
        public UnityTimer(float end, bool startComplete) {
            this.end = end;

            if(startComplete) {
                this.complete = true;
                this.current = end;
            } else {
                this.complete = false;
                this.current = 0f;
            }
        }

        public void SetEnd(float end) {
            this.end = end;
        }

        public void SetComplete(bool complete) {
            this.complete = complete;
        }

        /// <summary>
        /// Keeps adding after completion; the count only returns to 0 through Reset.
        /// </summary>
        public void Advance() {
            current += UnityEngine.Time.smoothDeltaTime;
            time = current + "/" + end;

            if(current >= end) {
                complete = true;
            }
        }

        public bool IsComplete() {
            return complete;
        }

        public float GetCurrent() {
            return current;
        }

        public float GetEnd() {
            return end;
        }

        public void Reset() {
            complete = false;
            current = 0f;
        }
    }
}
