using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ChallengeTests
{
	readonly ITestOutputHelper m_out;
	public ChallengeTests(ITestOutputHelper output) { m_out = output; }

	[Fact]
	public void Probe()
	{
		GameFixture.Start();
		m_out.WriteLine("mm " + (bool)MissionManager.Instance + " n " + (MissionManager.Instance ? MissionManager.Instance.mainMissions.Count : -1));
		MissionManager.Instance.Load();
		m_out.WriteLine("mission " + (Mission.Instance ? Mission.Instance.name : "none") + " player " + (bool)Player.Instance + " stunt " + (bool)StuntManager.Instance + " phys " + (bool)PhysicsManager.Instance);
		m_out.WriteLine("screens " + GUIScreenManager.CurrentScreen);
		if (Mission.Instance) Mission.Instance.Begin();
		EngineLoop.RunFrames(200);
		m_out.WriteLine("running " + (Mission.Instance && Mission.Instance.IsRunning) + " player " + (bool)Player.Instance + " dist " + (Mission.Instance ? Mission.Instance.CurrentDistance : -1));
	}
}
