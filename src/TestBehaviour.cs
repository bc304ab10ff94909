/*
 * A minimal round trip through the action system. ComponentTest registers a handler for the Start
 * action in InnerAwake. In InnerStart it sends itself a Start carrying its object's name, and
 * SelfInteract delivers that back to the handler.
 */
using UnityEngine;
using Framework.Entities;

public class Start : CoreAction
{
	public string name;
	
	public Start(CoreBehaviour sender, string name) : base(sender)
	{
		this.name = name;
	}
}


[AddComponentMenu("Scripts/Framework/Component Test")]
public class ComponentTest : CoreBehaviour
{
	protected override void InnerAwake()
	{
		AddActionHandler<Start>(ReceiveStartedAction);
	}
	
	protected override void InnerStart()
	{
		// This works because the handler was registered in InnerAwake, which runs before
		// InnerStart.
		SelfInteract(new Start(this, name));
	}
	
	protected override void InnerUpdate()
	{ }
	
	protected void Log(string message)
	{
		Debug.Log(message);
	}
	
	private void ReceiveStartedAction(Start started)
	{
		Log("Recevied started action.");
	}
}
