using System;
using System.IO;
using Framework.InteractionSystem;
using Framework.ItemSystem;
using Framework.Sharing;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no services, in a temporary folder, with what the
/// scene logs captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	readonly StringWriter log = new StringWriter();
	readonly TextWriter previousOut = Console.Out;
	readonly string previousDirectory = Directory.GetCurrentDirectory();

	protected SceneTest()
	{
		Engine.Reset();
		ServiceLocator<ActionMediator, NullActionMediator>.Provide(null);
		ServiceLocator<ItemDefinitions, NullItemDefinitions>.Provide(null);
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Application.dataPath = Path.Combine(folder, "Assets");
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(previousOut);
		Directory.SetCurrentDirectory(previousDirectory);
		Directory.Delete(folder, true);
	}

	protected string Log { get { return log.ToString(); } }

	/// <summary>An inactive object with the given components; fields are set before Activate.</summary>
	protected static GameObject Inactive(string name, params Type[] components)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		foreach (Type type in components)
			gameObject.AddComponent(type);
		return gameObject;
	}

	protected static GameObject Make(string name, params Type[] components)
	{
		GameObject gameObject = Inactive(name, components);
		gameObject.SetActive(true);
		return gameObject;
	}

	/// <summary>The services object of a scene: the mediator and the item definitions.</summary>
	protected static GameObject Services()
	{
		return Make("Services", typeof(ServiceProvider));
	}
}
