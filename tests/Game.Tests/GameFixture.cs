using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for one test, as a new launch of the game: its own data folder, the statics of the
/// game and the stand-ins back to their first values (the engine's domain reload), the start's scene built.
/// </summary>
public static class GameFixture
{
	public static string DataPath { get; private set; }

	/// <summary>
	/// A new, empty data folder and a reloaded domain; no scene yet. The engine seeds its Random afresh at each start;
	/// a test's start seeds it the same each time, so its runs repeat exactly, unless it asks for the engine's seed.
	/// </summary>
	public static void Reload(string dataPath = null, bool engineSeed = false)
	{
		EngineLoop.Reset();
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
		foreach (Assembly assembly in new[] { typeof(GUIScreenManager).Assembly, typeof(UnityEngine.Object).Assembly })
			foreach (Type type in ClosedTypes(assembly))
				ResetStatics(type);
		if (!engineSeed)
			UnityEngine.Random.InitState(0);
	}

	/// <summary>A fresh start: reload, build the scene, run the frames of its first second.</summary>
	public static Dictionary<Type, Component> Start(string dataPath = null, bool engineSeed = false)
	{
		Reload(dataPath, engineSeed);
		Dictionary<Type, Component> scene = Scene.Build();
		EngineLoop.RunFrames(30);
		return scene;
	}

	/// <summary>The SDK's online parameters (key=value lines) for the starts made until it is disposed.</summary>
	public static IDisposable OnlineParameters(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + "-online.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines);
		Environment.SetEnvironmentVariable(Yodo1U3dUtils.OnlineConfigPathVariable, path);
		return new OnlineParametersUnset();
	}

	sealed class OnlineParametersUnset : IDisposable
	{
		public void Dispose()
		{
			Environment.SetEnvironmentVariable(Yodo1U3dUtils.OnlineConfigPathVariable, null);
		}
	}

	/// <summary>Runs frames until the condition holds; fails after the given number of frames.</summary>
	public static void RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !condition(); ++i)
			EngineLoop.RunFrame();
		Assert.True(condition(), "condition not reached within " + maxFrames + " frames");
	}

	/// <summary>A fresh start through the intro's pages to the first run's character setup.</summary>
	public static void StartAtSetup()
	{
		Start();
		foreach (string line in new[] { "frames 200", "nextButton", "nextButton", "continueButton" })
			Program.Execute(line);
	}

	/// <summary>The start's scene at the title, the intro already shown; on the data folder when one is given.</summary>
	public static void StartAtTitle(string dataPath = null)
	{
		Start(dataPath);
		GUIScreen.Get<GUIScreen_Tutorials>().HasShownIntro = true;
		RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen && !GUIScreenManager.IsBlocked);
	}

	/// <summary>From the title: the map, its start button, the load screen.</summary>
	public static void StartRunFromMap()
	{
		var map = GUIScreen.Get<GUIScreen_HubMainMissions>();
		GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(map, "map");
		RunUntil(() => map.IsOpen && !GUIScreenManager.IsBlocked);
		UICamera.Click(map.startButton.gameObject);
		RunUntil(() => GUIScreen.Get<GUIScreen_GameLoad>().IsOpen);
	}

	/// <summary>Runs until the run is under way: the game screen open, the player on the slope.</summary>
	public static void RunUntilPlaying()
	{
		RunUntil(() => GUIScreen.Get<GUIScreen_Game>().IsOpen && Player.Instance && !GUIScreenManager.IsBlocked);
	}

	/// <summary>Runs until the threat has caught the player and the dead screen is open (and settled, unless not asked).</summary>
	public static GUIScreen_GameDead RunUntilDead(bool settled = true)
	{
		var dead = GUIScreen.Get<GUIScreen_GameDead>();
		RunUntil(() => dead.IsOpen && (!settled || !GUIScreenManager.IsBlocked), 4000);
		return dead;
	}

	/// <summary>Runs the test with the server stand-in on the loopback address, the game's starts pointed at it.</summary>
	public static void AgainstServer(Action<GameServer.Server> test)
	{
		GameServer.Server server = GameServer.Server.Start(0);
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
			test(server);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
	}

	static IEnumerable<Type> ClosedTypes(Assembly assembly)
	{
		var seen = new HashSet<Type>();
		foreach (Type type in assembly.GetTypes())
		{
			for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType)
			{
				if (!t.ContainsGenericParameters && seen.Add(t))
					yield return t;
			}
		}
	}

	static void ResetStatics(Type type)
	{
		if (type.IsEnum || type.IsInterface)
			return;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (!field.IsLiteral && !field.IsInitOnly)
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
		if (type.TypeInitializer == null)
			return;
		// Reflection runs a type initialiser only once; a call from emitted code runs it again.
		var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		((Action)rerun.CreateDelegate(typeof(Action)))();
	}
}
