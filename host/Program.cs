// The start: loads the scene, runs the frames and reads the commands from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Hooks the scene reload to Scene.Load, builds the scene and runs one frame before the first
	/// command is read.
	/// </summary>
	public static void Main(string[] args)
	{
		EngineLoop.OnSceneReload = Scene.Load;
		Scene.Load();
		EngineLoop.Frame();
		string line;
		// Reading stops when the game asks to quit or when standard input ends, because ReadLine
		// then returns null.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped as comments.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// Flushes after each command so that a process reading standard output gets each reply
			// at once.
			Console.Out.Write(Run(line));
			Console.Out.Flush();
		}
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Run(string line)
	{
		// Splits only at the first space. For example, "click UI Root/Camera 2" gives "click" and
		// "UI Root/Camera 2".
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "wait":
				float seconds;
				// Uses the invariant culture, so "0.5" parses in any locale. A bad number falls
				// through to the unknown-command reply.
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					break;
				EngineLoop.Run(seconds);
				return "";
			case "tap":
				Vector2 point;
				// On an 800x600 screen, "left" taps (200, 300) and "right" taps (600, 300).
				if (arg == "left" || arg == "right")
					point = new Vector2(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height * 0.5f);
				else
				{
					GameObject target = FindWorldObject(arg);
					if (target == null)
						return "no active object named " + arg + "\n";
					point = Camera.main.WorldToScreenPoint(target.transform.position);
				}
				EngineLoop.Press(point);
				EngineLoop.Frame();
				EngineLoop.Frame();
				return "";
			case "key":
				KeyCode key;
				// Key names are matched without regard to case. A name that isn't a KeyCode falls
				// through to the unknown-command reply.
				if (!Enum.TryParse(arg, true, out key))
					break;
				EngineLoop.PressKey(key);
				EngineLoop.Frame();
				EngineLoop.Frame();
				return "";
			case "click":
				// `click PATH N` takes the Nth of several matches (in hierarchy order), e.g. one of a grid's clones.
				int nth = 0, sp = arg.LastIndexOf(' ');
				// A trailing integer is taken as N. For example, "Grid/Item 3" searches
				// "Grid/Item" and takes the third match.
				if (sp > 0 && int.TryParse(arg.Substring(sp + 1), out nth))
					arg = arg.Substring(0, sp).TrimEnd();
				List<GameObject> found = new List<GameObject>();
				foreach (GameObject root in EngineLoop.SceneRoots)
					FindByPath(root, "", arg, found);
				// An N outside 1 to the match count is ignored, so every match is kept.
				if (nth > 0 && nth <= found.Count)
					found = new List<GameObject> { found[nth - 1] };
				if (found.Count != 1)
					return (found.Count == 0 ? "nothing matches " : "several objects match ") + arg + "\n";
				UICamera.Click(found[0]);
				EngineLoop.Frame();
				return "";
			case "show":
				return Show();
		}
		// Reached by unknown commands and by wait or key with an argument that doesn't parse.
		return "unknown command: " + line + "\n";
	}

	static GameObject FindWorldObject(string name)
	{
		// Also accepts the "(Clone)" suffix given to instantiated copies, and returns the first
		// active match.
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
			if (c.gameObject.activeInHierarchy && (c.name == name || c.name == name + "(Clone)"))
				return c.gameObject;
		return null;
	}

	/// <summary>
	/// Walks depth-first and skips inactive subtrees. A path matches whole or as a slash-bounded
	/// suffix: "Camera/PanelGame" matches "UI Root/Camera/PanelGame", but "anelGame" does not.
	/// </summary>
	static void FindByPath(GameObject go, string prefix, string path, List<GameObject> found)
	{
		if (!go.activeInHierarchy)
			return;
		string full = prefix + go.name;
		if (full == path || full.EndsWith("/" + path))
			found.Add(go);
		for (int i = 0; i < go.transform.childCount; i++)
			FindByPath(go.transform.GetChild(i).gameObject, full + "/", path, found);
	}

	/// <summary>The active children of PanelGame, PanelPopups and PanelCmps, then every active label with its text.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		Transform uiCamera = UIManager.Instance.UICameraT;
		foreach (string panel in new[] { "PanelGame", "PanelPopups", "PanelCmps" })
		{
			List<string> names = new List<string>();
			Transform p = uiCamera.Find(panel);
			// Uses activeSelf, so a child counts as shown when it is set active, whatever its
			// parents' state.
			for (int i = 0; i < p.childCount; i++)
				if (p.GetChild(i).gameObject.activeSelf)
					names.Add(p.GetChild(i).name);
			sb.Append(panel).Append(": ").Append(string.Join(", ", names)).Append('\n');
		}
		AppendLabels(uiCamera, "", sb);
		return sb.ToString();
	}

	static void AppendLabels(Transform t, string prefix, StringBuilder sb)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			string path = prefix + child.name;
			UILabel label = child.gameObject.GetComponents<UILabel>().Length > 0 ? child.gameObject.GetComponents<UILabel>()[0] : null;
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				sb.Append(path).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
			// Recurses whether or not this child has a label.
			AppendLabels(child, path + "/", sb);
		}
	}
}
