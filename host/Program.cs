// The start: builds the first scene and runs the frame loop. Reads lines from standard input — a button's name clicks
// that button, `back` is the back key, `frames N` runs N frames, `quit` ends — and after each line prints the screen
// stack, the text of the labels and the names of the buttons on screen. With no input it runs until the program quits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>Frames run after a click or the back key, so the transitions it starts play out.</summary>
	public const int SettleFrames = 60;

	public static int Main(string[] args)
	{
		Scene.Build();
		EngineLoop.RunFrames(SettleFrames);
		Console.WriteLine(Describe());
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				return 0;
			Console.WriteLine(Execute(line));
		}
		while (!EngineLoop.QuitRequested)
			EngineLoop.RunFrame();
		return 0;
	}

	/// <summary>Carries out one input line and returns what the screen then shows.</summary>
	public static string Execute(string line)
	{
		string command = line.Trim();
		if (command.Length == 0)
			return Describe();
		if (command == "back")
		{
			Input.SimulateKeyDown(KeyCode.Escape);
			EngineLoop.RunFrames(SettleFrames);
		}
		else if (command.StartsWith("frames "))
		{
			EngineLoop.RunFrames(int.Parse(command.Substring(7)));
		}
		else
		{
			GameObject button = FindButton(command);
			if (button == null)
				return "no active button named '" + command + "'\n" + Describe();
			UICamera.Click(button);
			EngineLoop.RunFrames(SettleFrames);
		}
		return Describe();
	}

	/// <summary>The object of that name on screen, one carrying a button first.</summary>
	public static GameObject FindButton(string name)
	{
		List<GameObject> named = EngineLoop.AllGameObjects.Where(go => go && IsOnScreen(go) && go.name == name).ToList();
		return named.FirstOrDefault(go => go.GetComponent<GUIButton>() != null) ?? named.FirstOrDefault();
	}

	/// <summary>Active, and not under a transition that has hidden it (a hidden piece may stay active, moved off screen).</summary>
	public static bool IsOnScreen(GameObject go)
	{
		if (!go.activeInHierarchy)
			return false;
		for (Transform node = go.transform; node != null; node = node.parent)
		{
			GUITransition transition = node.GetComponent<GUITransition>();
			if (transition && transition.IsHidden)
				return false;
		}
		return true;
	}

	/// <summary>The screen stack, top first, the text of the labels and the names of the buttons on screen.</summary>
	public static string Describe()
	{
		var text = new StringBuilder();
		text.Append("screens:");
		for (int i = 0; GUIScreenManager.Instance && i < GUIScreenManager.ScreenCount; ++i)
			text.Append(' ').Append(GUIScreenManager.GetScreen(i).name);
		text.AppendLine();
		foreach (GameObject go in EngineLoop.AllGameObjects.Where(go => go && IsOnScreen(go)))
		{
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					text.Append("  label ").Append(go.name).Append(": ").AppendLine(label.text);
			}
		}
		text.Append("buttons:");
		foreach (GameObject go in EngineLoop.AllGameObjects.Where(go => go && IsOnScreen(go) && go.GetComponent<GUIButton>() != null))
			text.Append(' ').Append(go.name);
		return text.ToString();
	}
}
