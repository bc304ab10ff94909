/*
 * Increments value once per frame and stores or restores it under the "Value" key through the
 * Savable Save and Load methods.
 */
using UnityEngine;
using Framework.Entities;
using Framework.GuardianSaveSystem;

/// <summary>
/// Test save behaviour.
/// </summary>
public class TestSaveBehaviour : MonoBehaviour, Savable
{
	public int value;

	void Start ()
	{
	}

	void Update ()
	{
		value++;
	}

	public ObjectDataMap Save(ObjectDataMap data)
	{
		data.Add("Value", value);
		return data;
	}

	public void Load (ObjectDataMap data)
	{
		value = data.Get<int>("Value");
	}
}
