// The start: builds the first scene and runs the frame loop. Reads lines from standard input — a button's name (or
// PARENT/NAME, NAME#N) clicks that button, `type NAME TEXT` types into an input and submits it, `hold N` holds a touch
// for N frames, `back` is the back key, `frames N` runs N frames, `quit` ends as Application.Quit() does — and after
// each line prints the screen stack, the text of the labels and the names of the buttons on screen. With no input it
// runs until the program quits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
			string screen = Execute(line);
			if (line.Trim() != "quit")
				Console.WriteLine(screen);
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
		if (command == "quit")
		{
			// The application ends with this frame, as Application.Quit() ends it.
			Application.Quit();
			EngineLoop.RunFrame();
		}
		else if (command == "back")
		{
			Input.SimulateKeyDown(KeyCode.Escape);
			EngineLoop.RunFrames(SettleFrames);
		}
		else if (command.StartsWith("frames "))
		{
			EngineLoop.RunFrames(int.Parse(command.Substring(7)));
		}
		else if (command.StartsWith("hold "))
		{
			// A touch that hits no widget falls through to the screen manager, which drives the screen's OnPress.
			UICamera.Notify(UICamera.fallThrough, "OnPress", true);
			EngineLoop.RunFrames(int.Parse(command.Substring(5)));
			UICamera.Notify(UICamera.fallThrough, "OnPress", false);
		}
		else if (command.StartsWith("type "))
		{
			string[] parts = (command.Substring(5) + " ").Split(new[] { ' ' }, 2);
			GameObject field = FindOnScreen(parts[0], go => go.GetComponent<UIInput>() != null);
			if (field == null)
				return "no input named '" + parts[0] + "'\n" + Describe();
			UIInput input = field.GetComponent<UIInput>();
			UICamera.Click(field);
			input.value = string.Empty;
			input.Insert(parts[1].Trim());
			input.Submit();
			EngineLoop.RunFrames(SettleFrames);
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

	/// <summary>The object on screen of that name or path, one carrying a button first.</summary>
	public static GameObject FindButton(string path)
	{
		return FindOnScreen(path, IsButton);
	}

	/// <summary>A button, or an object whose own script takes the click (OnClick), such as a reward tile.</summary>
	static bool IsButton(GameObject go)
	{
		return go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
	}

	/// <summary>
	/// The object on screen named NAME, or NAME under an object named PARENT; one that fits first. NAME#N (or
	/// PARENT/NAME#N): the Nth of them that fits, counted from 1.
	/// </summary>
	public static GameObject FindOnScreen(string path, Func<GameObject, bool> fits)
	{
		int hash = path.LastIndexOf('#');
		int n;
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
			return Named(path.Substring(0, hash)).Where(fits).ElementAtOrDefault(n - 1);
		List<GameObject> named = Named(path);
		return named.FirstOrDefault(fits) ?? named.FirstOrDefault();
	}

	/// <summary>The objects on screen named NAME, or NAME under an object named PARENT, in listing order.</summary>
	static List<GameObject> Named(string path)
	{
		int slash = path.LastIndexOf('/');
		string name = path.Substring(slash + 1);
		return EngineLoop.AllGameObjects.Where(go => go && IsOnScreen(go) && go.name == name
			&& (slash < 0 || HasAncestor(go.transform, path.Substring(0, slash)))).ToList();
	}

	static bool HasAncestor(Transform node, string name)
	{
		for (node = node.parent; node != null; node = node.parent)
		{
			if (node.name == name)
				return true;
		}
		return false;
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
		List<GameObject> buttons = EngineLoop.AllGameObjects.Where(go => go && IsOnScreen(go) && IsButton(go)).ToList();
		foreach (GameObject go in buttons)
		{
			// Where names repeat, the button's parent names it; where that path still repeats, its place among them.
			string path = go.transform.parent != null && buttons.Count(other => other.name == go.name) > 1 ? go.transform.parent.name + "/" + go.name : go.name;
			List<GameObject> same = Named(path).Where(IsButton).ToList();
			text.Append(' ').Append(path);
			if (same.Count > 1)
				text.Append('#').Append(same.IndexOf(go) + 1);
		}
		return text.ToString();
	}
}
