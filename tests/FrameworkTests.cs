using UnityEngine;
using Xunit;

public class MessagingTests : SceneTest
{
	[Fact]
	public void ComponentTestReceivesItsOwnStartAction()
	{
		Make("Object", typeof(ComponentTest));
		Engine.Step();
		Assert.Contains("Recevied started action.", Log);
	}
}
