/*
 * Runs every test class in the executing assembly when test is set. At Awake it finds the types
 * deriving from Tests, creates one instance of each, and calls every public method whose name
 * contains Test, wrapping each call in the class's Setup and Shutdown if present. It then logs
 * that instance's passed/run assertion count.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Testing.Root
{
    public class Tester : MonoBehaviour
    {
        public bool test = false;

        protected void Awake()
        {
            if (!test) return;
            Debug.LogWarning("Testing...");

            // Test all framework tests.
            var allTests = Assembly.GetExecutingAssembly().GetTypes();
            allTests = allTests
                .Where(i => i.Namespace != null && i.IsSubclassOf(typeof(Tests)))
                .ToArray();

            for (int i = 0; i < allTests.Length; i++)
            {
                object testInstance = System.Activator.CreateInstance(allTests[i]);
                var methods = allTests[i].GetMethods();

                var setup = allTests[i].GetMethod("Setup");
                var shutdown = allTests[i].GetMethod("Shutdown");

                methods = methods
                    .Where(m => m.Name != null && m.Name.Contains("Test"))
                    .ToArray();

                for (int j = 0; j < methods.Length; j++)
                {
                    if (setup != null) setup.Invoke(testInstance, null);
                    // Invoked with no arguments, so test methods must take no parameters; an
                    // exception from any test ends the whole run.
                    methods[j].Invoke(testInstance, null);
                    if (shutdown != null) shutdown.Invoke(testInstance, null);
                }

                var displayStatus = allTests[i].GetMethod("GetAssertionStatus");
                Debug.LogWarning(allTests[i].Name + " assertions " + (string)displayStatus.Invoke(testInstance, null) + " passed.");
            }
        }
    }
}
