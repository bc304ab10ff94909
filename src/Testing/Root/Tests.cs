/*
 * Base class for tests run through reflection. Each Assert overload increments assertionsRun and,
 * on success, assertionsPassed; on failure it logs an error naming the test class and the calling
 * method. GetAssertionStatus formats the counters as passed/run.
 */
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Testing.Root
{
    public abstract class Tests
    {
        public int assertionsRun = 0;
        public int assertionsPassed = 0;

        protected Tests()
        {
        }

        public void Assert(bool condition)
        {
            assertionsRun++;

            if (condition)
            {
                assertionsPassed++;
            }
            else
            {
                Debug.LogError(GetType().Name + ", " + GetCallingMethod() + " failed.");
            }
        }

        public void Assert(bool condition, string message)
        {
            assertionsRun++;

            if (condition)
            {
                assertionsPassed++;
            }
            else
            {
                Debug.LogError(GetType().Name + ", " + GetCallingMethod() + " failed: " + message);
            }
        }

        /// <summary>
        /// Uses a.Equals(b), so boxed types must match: an int compared with 1f fails, and a null a
        /// throws.
        /// </summary>
        public void Assert(object a, object b, string message)
        {
            assertionsRun++;

            if (a.Equals(b))
            {
                assertionsPassed++;
            }
            else
            {
                Debug.LogError(GetType().Name + ", " + GetCallingMethod() + " failed, " + a + " != " + b + ": " + message);
            }
        }

        public string GetAssertionStatus()
        {
            return assertionsPassed + "/" + assertionsRun;
        }

        private string GetCallingMethod()
        {
            StackTrace st = new StackTrace();
            // Frame 0 is this method and frame 1 the Assert overload, so frame 2 is the test
            // method that called Assert.
            StackFrame sf = st.GetFrame(2);

            return sf.GetMethod().Name;
        }
    }
}
