/*
 * Tests for the Moment save system, run by Tester through reflection. The constructor tests check
 * that creating a Moment writes a text file named after it under the UnityFile path, including
 * when the name is already in use. The scene tests instantiate three Cube resources and save the
 * scene. The load test then destroys them and checks that a fresh Moment with the same name
 * recreates three objects tagged Test.
 */
using Framework.GuardianSaveSystem;
using Framework.Sharing;
using Framework.Utility;
using System.IO;
using Testing.Root;
using UnityEngine;

namespace Testing.GuardianSaveSystem
{
    public class MomentTests : Tests
    {
        /// <summary>
        /// Counter handed out by GetIndex with a post-increment, so the first call returns 0.
        /// </summary>
        private int index = 0;
        private Moment moment;
        private GameObject go1;
        private GameObject go2;
        private GameObject go3;
        private int saveLoadFileIndex1;

        private int GetIndex()
        {
            return index++;
        }

        public void Setup()
        {
        }

        public void Shutdown()
        {
        }

        public void ConstructorTest()
        {
            string name = "ConstructorTest";
            moment = new Moment(name);

            Assert(moment != null, "Moment is not null.");
            // The expected layout is UnityFile.GetPath() + name/name.txt, here
            // ConstructorTest/ConstructorTest.txt.
            Assert(File.Exists(UnityFile.GetPath() + name + "/" + name + ".txt"), "File exists.");
        }

        /// <summary>
        /// Reuses ConstructorTest's name to check that constructing over an existing save still
        /// yields a Moment and a file.
        /// </summary>
        public void ConstructorTest_Overlap()
        {
            string name = "ConstructorTest";
            moment = new Moment(name);

            Assert(moment != null, "Moment is not null.");
            Assert(File.Exists(UnityFile.GetPath() + name + "/" + name + ".txt"), "File exists.");
        }

        public void ConstructorTest_InvalidName()
        {
        }

        public void SaveScene_Test()
        {
            // The tag count in LoadScene_Test only works if this Cube resource carries the Test
            // tag.
            go1 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;
            go2 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;
            go3 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;

            moment = new Moment("SaveSceneTest");
            moment.SaveScene();

            // The scene is looked up by the active scene's name from Application.loadedLevelName.
            Assert(moment.HasScene(Application.loadedLevelName), "Has scene.");

            Object.DestroyImmediate(go1);
            Object.DestroyImmediate(go2);
            Object.DestroyImmediate(go3);
        }

        public void LoadScene_Test()
        {
            go1 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;
            go2 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;
            go3 = Object.Instantiate(Resources.Load("Cube"), Vector3.zero, new Quaternion()) as GameObject;

            moment = new Moment("LoadSceneTest");
            moment.SaveScene();

            Assert(moment.HasScene(Application.loadedLevelName), "Has scene.");

            // Destroyed immediately, so the later tag search cannot find the originals and only
            // restored objects are counted.
            Object.DestroyImmediate(go1);
            Object.DestroyImmediate(go2);
            Object.DestroyImmediate(go3);

            // A fresh Moment with the same name must read back the data saved above.
            moment = new Moment("LoadSceneTest");
            moment.LoadScene();

            // Counts every Test-tagged object in the scene, so it holds only if none existed
            // before loading.
            Assert(GameObject.FindGameObjectsWithTag("Test").Length == 3, "GameObjects exist. Found: " + GameObject.FindGameObjectsWithTag("Test").Length + ", expected 3.");
        }
    }
}
