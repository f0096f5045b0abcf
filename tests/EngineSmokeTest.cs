using UnityEngine;
using Xunit;

public class EngineSmokeTest : HostTest
{
	[Fact]
	public void BuildsAndRunsFrames()
	{
		GameObject go = Make("Thing", g => g.tag = "Player");
		Host.Frames(3);
		Assert.Equal(go, GameObject.FindWithTag("Player"));
		Assert.True(Time.time > 0.09f);
	}
}
