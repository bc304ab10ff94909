/*
 * Exercises three save paths and an in-game test runner: Moment slots, GameData with
 * SaveStateBehaviour components, and AngelLevelSaver. Most tests build objects on SceneTest's
 * empty scene, save, overwrite the state, load, and assert that the saved values return. Other
 * tests check that objects made after a save are destroyed on load, that ones destroyed after it
 * are rebuilt from a prefab registered under their name, and that a bad or missing save leaves the
 * scene as it was or fails loudly. Instance ids and scene-set marker ids tie saved entries to live
 * objects.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Framework.ActorComponents;
using Framework.DataHandling;
using Framework.GuardianSaveSystem;
using Project.Player;
using Testing.Root;
using UnityEngine;
using Xunit;

public class MomentSaveTests : SceneTest
{
	/// <summary>A crate as a scene holds it: a marker, a test value, a player's move logic.</summary>
	static readonly System.Type[] crateComponents = { typeof(SaveMarker), typeof(TestSaveBehaviour), typeof(PlayerTestMoveLogic), typeof(Rigidbody) };

	/// <summary>
	/// Builds the crate inactive so the marker id is in place before activation, when the object
	/// may register itself with the save system; the default id 0 means no id was set in the scene.
	/// </summary>
	static GameObject Crate(string name, Vector3 position, int id = 0)
	{
		GameObject crate = Inactive(name, crateComponents);
		crate.transform.position = position;
		crate.GetComponent<SaveMarker>().id = id;
		crate.SetActive(true);
		return crate;
	}

	/// <summary>
	/// Uses the same component list as scene crates so a rebuilt clone has the same state to
	/// restore.
	/// </summary>
	static void RegisterCratePrefab()
	{
		// The tag lets the test at 72 find the rebuilt clone by tag.
		GameObject prefab = new GameObject("Crate") { tag = "Test" };
		Resources.Register("Crate", prefab);
		foreach (System.Type type in crateComponents)
			prefab.AddComponent(type);
	}

	[Fact]
	public void LoadingAMomentRestoresWhatItSaved()
	{
		// Each saved value differs from the one written after saving, for example value 5 saved, 9
		// written, 5 expected, so every assertion shows a real load.
		GameObject crate = Crate("Crate", new Vector3(1f, 2f, 3f));
		crate.GetComponent<TestSaveBehaviour>().value = 5;
		crate.GetComponent<PlayerTestMoveLogic>().timeWarp = 0.5f;
		crate.GetComponent<Rigidbody>().velocity = Vector3.up;
		Moment moment = new Moment("Slot");
		moment.SaveScene();

		crate.transform.position = Vector3.zero;
		crate.GetComponent<TestSaveBehaviour>().value = 9;
		crate.GetComponent<PlayerTestMoveLogic>().timeWarp = 2f;
		crate.GetComponent<Rigidbody>().velocity = Vector3.zero;
		// A fresh Moment with the same slot name is used, so the test expects the save to be found
		// by slot name and not kept in the first instance.
		new Moment("Slot").LoadScene();

		Assert.Equal(new Vector3(1f, 2f, 3f), crate.transform.position);
		Assert.Equal(5, crate.GetComponent<TestSaveBehaviour>().value);
		Assert.Equal(0.5f, crate.GetComponent<PlayerTestMoveLogic>().timeWarp);
		Assert.Equal(Vector3.up, crate.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void LoadingRecreatesDestroyedObjectsAndDestroysUnsavedOnes()
	{
		RegisterCratePrefab();
		GameObject crate = Crate("Crate", new Vector3(4f, 0f, 0f));
		new Moment("Slot").SaveScene();
		// DestroyImmediate removes the crate at once, so the save lists an object the scene no
		// longer has.
		Object.DestroyImmediate(crate);
		// Made after the save, so the saved data does not include it and loading should remove it.
		GameObject unsaved = Crate("Unsaved", Vector3.zero);

		new Moment("Slot").LoadScene();
		// One frame is stepped before checking, so the removal and rebuild are expected to be done
		// by then.
		Engine.Step();

		Assert.True(unsaved == null);
		GameObject recreated = GameObject.FindGameObjectsWithTag("Test").Single();
		// The "(Clone)" name shows the crate was instantiated from the registered prefab rather
		// than revived.
		Assert.Equal("Crate(Clone)", recreated.name);
		Assert.Equal(new Vector3(4f, 0f, 0f), recreated.transform.position);
	}

	[Fact]
	public void AMarkerWithAnIdSetInTheSceneIsMatchedAfterTheSceneIsBuiltAgain()
	{
		Crate("Crate", new Vector3(2f, 0f, 0f), 7);
		new Moment("Slot").SaveScene();
		// Reset empties the scene, standing in for building the scene again; the new crate carries
		// the same marker id 7.
		Engine.Reset();
		GameObject crate = Crate("Crate", Vector3.zero, 7);

		new Moment("Slot").LoadScene();
		Engine.Step();

		// The crate must survive and move to the saved position, so a matching scene id is
		// expected to update the existing object, not replace it.
		Assert.True(crate != null);
		Assert.Equal(new Vector3(2f, 0f, 0f), crate.transform.position);
	}

	[Fact]
	public void ASlotWithNoFileForTheSceneChangesNothing()
	{
		GameObject crate = Crate("Crate", new Vector3(1f, 0f, 0f));
		Moment moment = new Moment("Empty");
		// Slot "Empty" has never been saved, so there is no file for scene "Elsewhere".
		moment.LoadScene("Elsewhere");
		Engine.Step();

		Assert.False(moment.HasScene("Elsewhere"));
		Assert.True(crate != null);
		Assert.Equal(new Vector3(1f, 0f, 0f), crate.transform.position);
		// The loaded level is still "Scene", so a missing file must not switch scenes.
		Assert.Equal("Scene", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSaverSavesOnRAndLoadsOnF()
	{
		GameObject crate = Crate("Crate", new Vector3(1f, 0f, 0f));
		// The first step lets the saver start before any key is pressed; R is held for one frame
		// only, so only one save happens.
		Make("Saver", typeof(LevelSaver));
		Engine.Step();
		Input.SetKey(KeyCode.R, true);
		Engine.Step();
		Input.SetKey(KeyCode.R, false);

		crate.transform.position = new Vector3(7f, 0f, 0f);
		Input.SetKey(KeyCode.F, true);
		Engine.Step();

		Assert.Equal(new Vector3(1f, 0f, 0f), crate.transform.position);
		// The position goes back to x = 1, and the saver logs "Loading..." when F triggers the
		// load.
		Assert.Contains("Loading...", Log);
	}
}

/// <summary>A component whose state the data handling save system keeps.</summary>
public class Health : MonoBehaviour, ISavableBehaviour
{
	public int points;

	/// <summary>
	/// Points is stored under the key "Points"; LoadData reads the same key and casts it back to
	/// int, so the two methods must use the same key and type.
	/// </summary>
	public DataCollection SaveData()
	{
		return new DataCollection { { "Points", points } };
	}

	public void LoadData(DataCollection data)
	{
		points = (int)data["Points"];
	}
}

public class GameDataTests : SceneTest
{
	/// <summary>
	/// Each test gets its own data folder; the trailing slash matters because file names are
	/// appended directly, as at 216. The "Barrel" prefab is registered because a SaveStateBehaviour
	/// with no prefab of its name logs PrefabNotFoundException when it wakes (see 222).
	/// </summary>
	public GameDataTests()
	{
		GameData.path = folder + "/Data/";
		Directory.CreateDirectory(GameData.path);
		GameObject prefab = new GameObject("Barrel");
		Resources.Register("Barrel", prefab);
		prefab.AddComponent<SaveStateBehaviour>();
		prefab.AddComponent<Rigidbody>();
	}

	static GameObject Barrel(Vector3 position)
	{
		// The scene barrel has Health and NavMeshAgent, which the prefab lacks, so rebuilt clones
		// are checked only for position and Rigidbody velocity.
		GameObject barrel = Inactive("Barrel", typeof(SaveStateBehaviour), typeof(Health), typeof(Rigidbody), typeof(NavMeshAgent));
		barrel.transform.position = position;
		barrel.SetActive(true);
		return barrel;
	}

	[Fact]
	public void LoadRestoresWhatSaveWrote()
	{
		GameObject barrel = Barrel(new Vector3(1f, 2f, 3f));
		barrel.GetComponent<Health>().points = 3;
		barrel.GetComponent<Rigidbody>().velocity = Vector3.right;
		barrel.GetComponent<NavMeshAgent>().velocity = Vector3.up;
		GameData.Save();

		barrel.transform.position = Vector3.zero;
		barrel.GetComponent<Health>().points = 0;
		barrel.GetComponent<Rigidbody>().velocity = Vector3.zero;
		barrel.GetComponent<NavMeshAgent>().velocity = Vector3.zero;
		GameData.Load();

		Assert.Equal(new Vector3(1f, 2f, 3f), barrel.transform.position);
		Assert.Equal(3, barrel.GetComponent<Health>().points);
		Assert.Equal(Vector3.right, barrel.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Vector3.up, barrel.GetComponent<NavMeshAgent>().velocity);
	}

	[Fact]
	public void LoadRemovesLaterObjectsAndRecreatesDestroyedOnes()
	{
		GameObject kept = Barrel(Vector3.zero);
		GameObject destroyed = Barrel(new Vector3(0f, 0f, 5f));
		destroyed.GetComponent<Rigidbody>().velocity = Vector3.right;
		GameData.Save();
		Object.DestroyImmediate(destroyed);
		GameObject later = Barrel(Vector3.one);

		GameData.Load();

		Assert.True(later == null);
		Assert.True(kept != null);
		// Only two saved objects may remain: the kept "Barrel" and the rebuilt "Barrel(Clone)";
		// the later barrel is gone.
		Assert.Equal(new[] { "Barrel", "Barrel(Clone)" }, Object.FindObjectsOfType<SaveStateBehaviour>().Select(s => s.name).OrderBy(n => n));
		GameObject restored = GameObject.Find("Barrel(Clone)");
		Assert.Equal(new Vector3(0f, 0f, 5f), restored.transform.position);
		Assert.Equal(Vector3.right, restored.GetComponent<Rigidbody>().velocity);
		Assert.DoesNotContain("PrefabNotFoundException", Log);

		// The restored object is saved under its new id, so loading again restores it again.
		restored.transform.position = Vector3.zero;
		GameData.Load();
		Assert.Equal(new Vector3(0f, 0f, 5f), restored.transform.position);
	}

	[Fact]
	public void LoadRefusesASaveFileThatHoldsATypeFromOutsideTheGame()
	{
		GameObject barrel = Barrel(Vector3.zero);
		GameData.Save();
		SaveStateBehaviour saved = barrel.GetComponent<SaveStateBehaviour>();
		DataCollection data = saved.SaveData();
		data.Add("Note", new StringBuilder("changed by hand"));
		// The save file is named by the component's instance id. It is overwritten with a
		// collection that also holds a StringBuilder, and Load is expected to reject it with
		// SerializationException rather than read it.
		using (FileStream file = File.Create(GameData.path + saved.GetInstanceID()))
			new BinaryFormatter().Serialize(file, data);

		Assert.Throws<SerializationException>(() => GameData.Load());
	}

	[Fact]
	public void AMissingPrefabRaisesPrefabNotFoundAtAwake()
	{
		// No "Crate" prefab is registered, so activating the object must log the exception text.
		GameObject crate = Inactive("Crate", typeof(SaveStateBehaviour));
		crate.SetActive(true);
		Assert.Contains("PrefabNotFoundException: SaveStateBehaviour requires a prefab for loading but the prefab 'Crate' cannot be found", Log);
	}
}

public class AngelLevelSaverTests : SceneTest
{
	[Fact]
	public void AwakeWritesTheObjectAndFReopensIt()
	{
		GameObject plain = Make("Plain");
		GameObject angel = Inactive("Angel", typeof(AngelLevelSaver));
		// This field of AngelLevelSaver is set while the saver is inactive, so Awake writes this
		// object and not the saver's own.
		angel.GetComponent<AngelLevelSaver>().gameObject = plain;
		angel.SetActive(true);

		// Application.dataPath is the temporary Assets folder set by SceneTest; the path joins it
		// with a literal backslash folder and the object's instance id.
		string file = Application.dataPath + @"\Data\" + plain.GetInstanceID() + ".txt";
		Assert.True(new FileInfo(file).Length > 0);

		// A step runs before F is pressed, so reopening happens in a later frame than the write.
		Engine.Step();
		Input.SetKey(KeyCode.F, true);
		Engine.Step();
		Assert.DoesNotContain("Error", Log);
	}
}

public class InGameTests : SceneTest
{
	[Fact]
	public void TesterRunsEveryTestsClassAndAllPass()
	{
		// The tester's tests need a tagged "Cube" prefab with a marker and a test save behaviour,
		// plus the services object.
		GameObject cube = new GameObject("Cube") { tag = "Test" };
		Resources.Register("Cube", cube);
		cube.AddComponent<SaveMarker>();
		cube.AddComponent<TestSaveBehaviour>();
		Services();
		GameObject tester = Inactive("Tester", typeof(Tester));
		tester.GetComponent<Tester>().test = true;
		tester.SetActive(true);

		// Activating the tester with test set runs its test classes, each logging a count of
		// passed assertions that must equal its total.
		Assert.Contains("MomentTests assertions 7/7 passed.", Log);
		Assert.Contains("ItemDefinitionTests assertions 4/4 passed.", Log);
		Assert.Contains("StatTests assertions 15/15 passed.", Log);
	}
}
