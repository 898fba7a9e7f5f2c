using System.IO;
using Xunit;

public class SaveGameTests
{
	[Fact]
	public void Probe()
	{
		var scene = GameFixture.Start();
		string path = SaveGameManager.SaveGamePath;
		System.Console.WriteLine("PATH " + path + " exists " + File.Exists(path) + " inst " + SaveGameManager.IsInstantiated);
		GameFixture.RunUntil(() => File.Exists(path), 2000);
		System.Console.WriteLine("frames " + UnityEngine.Time.frameCount);
	}
}
