using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RunTests
{
	readonly ITestOutputHelper m_output;
	public RunTests(ITestOutputHelper output) { m_output = output; }

	string Stack()
	{
		var names = new List<string>();
		for (int i = 0; GUIScreenManager.Instance && i < GUIScreenManager.ScreenCount; ++i)
			names.Add(GUIScreenManager.GetScreen(i).name);
		return string.Join(" ", names);
	}

	static void SetElementPrefab(GUIElementList list, Type type)
	{
		GameObject prefab = EngineLoop.CreatePrefab(type.Name, type);
		Fill(prefab.GetComponent(type), 0);
		list.elementPrefab = (GUIElement_Base)prefab.GetComponent(type);
	}

	static void Fill(Component target, int depth)
	{
		for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
			{
				if ((typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)) && !(UnityEngine.Object)f.GetValue(target) && !f.FieldType.IsAbstract && depth < 3)
				{
					var child = new GameObject(f.Name);
					child.transform.SetParent(target.transform, false);
					if (f.FieldType == typeof(GameObject)) { f.SetValue(target, child); continue; }
					if (f.FieldType == typeof(Transform)) { f.SetValue(target, child.transform); continue; }
					var c = child.AddComponent(f.FieldType);
					Fill(c, depth + 1);
					f.SetValue(target, c);
				}
			}
	}

	[Fact]
	public void Probe()
	{
		string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dataPath);
		Location loc = Resources.Load<Location>("Locations/location_penguin_peaks");
		loc.environmentSettings.skyDomePrefab = EngineLoop.CreatePrefab("SkyDome", typeof(SkyDome)).GetComponent<SkyDome>();
		var scene = Scene.Build();
		SetElementPrefab(((GUIPiece_GameProp)scene[typeof(GUIPiece_GameProp)]).boosterList, typeof(GUIElement_GameBooster));
		SetElementPrefab(((GUIScreen_GameLoad)scene[typeof(GUIScreen_GameLoad)]).boosterList, typeof(GUIElement_GameBooster));
		SetElementPrefab(((GUIScreen_Rank)scene[typeof(GUIScreen_Rank)]).objectiveList, typeof(GUIElement_RankUpObjective));
		SetElementPrefab(((GUIScreen_Rank)scene[typeof(GUIScreen_Rank)]).currentStarsList, typeof(GUIElement_CommonStar));
		SetElementPrefab(((GUIPiece_GameChallengeList)scene[typeof(GUIPiece_GameChallengeList)]).list, typeof(GUIElement_GameChallenge));
		EngineLoop.RunFrames(30);
		m_output.WriteLine("after start: " + Stack() + " mission=" + (Mission.Instance ? Mission.Instance.name : "none") + " loc=" + (bool)Location.Instance);
		GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_TitleLoad>().IsOpen, 300);
		m_output.WriteLine("titleload: " + Stack());
		Mission.Instance.Begin();
		for (int i = 0; i < 40; i++)
		{
			EngineLoop.RunFrames(15);
			m_output.WriteLine(i + ": " + Stack() + " running=" + Mission.Instance.IsRunning + " player=" + (Player.Instance ? Player.Instance.transform.position.ToString() : "-") + " threat=" + (Threat.Instance ? Threat.Instance.transform.position.ToString() : "-") + " dist=" + Mission.Instance.CurrentDistance + " coins=" + SaveGameManager.CurrentMissionTotalCoins);
		}
	}
}
