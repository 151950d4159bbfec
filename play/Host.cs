/*
 * Execute turns one text command into calls on Engine and replies in text: wait runs Engine.Run
 * and reports Time.time, click tries a tap and then a GUI button, send offers a method to each
 * component of an object, show lists the active object tree, load loads a scene and quit calls
 * Stop. Start resets Engine, points PlayerPrefs at the given file, installs Scenes.Build and loads
 * MainMenu.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>The host's commands: wait, click, send, show, load and quit.</summary>
public static class Host
{
	public static bool Quit
	{
		get { return quit || Application.quitRequested; }
	}

	static bool quit;

	/// <summary>Ends the game once: every object hears OnApplicationQuit.</summary>
	public static void Stop()
	{
		// The flag lets Engine.Quit run only once until Start clears it again; a second quit still
		// answers bye but does nothing more.
		if (!quit)
			Engine.Quit();
		quit = true;
	}

	/// <summary>Starts the game afresh with the player's preferences in the given file, in the MainMenu scene.</summary>
	public static void Start(string prefsFile)
	{
		quit = false;
		Engine.Reset();
		Scenes.Windows();
		Scenes.Popups();
		PlayerPrefs.FilePath = prefsFile;
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadLevel("MainMenu", false);
	}

	public static string Execute(string line)
	{
		// At most four words are split off, so the fourth keeps any later spaces: send Menu/Play
		// Say hello world gives the argument hello world.
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		float seconds;
		switch (command)
		{
			case "wait":
				// The invariant culture makes a dot the decimal mark on every machine, so wait 0.5
				// parses whatever the locale.
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "usage: wait <seconds>";
				Engine.Run(seconds);
				return "time " + Time.time.ToString("F2", CultureInfo.InvariantCulture);
			case "click":
				if (words.Length < 2)
					return "usage: click <path>";
				if (Engine.Tap(Engine.FindPath(words[1], true)))
					return "clicked " + words[1];
				return Engine.PressGuiButton(words[1]) ? "pressed button " + words[1] : "nothing to click at " + words[1];
			case "send":
				if (words.Length < 3)
					return "usage: send <path> <method> [argument]";
				return Send(words[1], words[2], words.Length > 3 ? words[3] : null);
			case "show":
				return Show(words.Length > 1 ? words[1] : null);
			case "load":
				if (words.Length < 2)
					return "usage: load <scene>";
				return Engine.LoadLevel(words[1], false) ? "loaded " + words[1] : "no scene " + words[1];
			case "quit":
				Stop();
				return "bye";
			default:
				return "unknown command '" + command + "'; commands: wait <seconds>, click <path>, send <path> <method> [argument], show [<path>], load <scene>, quit";
		}
	}

	static string Send(string path, string method, string argument)
	{
		GameObject go = Engine.FindPath(path, true);
		if (go == null)
			return "no active object at " + path;
		bool received = false;
		foreach (Component c in go.GetComponents<Component>())
			received |= Engine.Send(c, method, argument, argument != null);
		return received ? "sent " + method + " to " + path : "nothing at " + path + " receives " + method;
	}

	static string Show(string path)
	{
		StringBuilder text = new StringBuilder();
		if (path == null)
		{
			text.Append("scene " + Application.loadedLevelName);
			foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy).ToList())
				Describe(root, 0, text);
		}
		else
		{
			GameObject go = Engine.FindPath(path, true);
			if (go == null)
				return "no active object at " + path;
			Describe(go, 0, text);
		}
		if (path == null && Engine.Gui.Count > 0)
			text.Append("\ngui: " + string.Join(", ", Engine.Gui));
		// Every Describe line starts with a newline, so this trim drops the one left at the front
		// when a single object is shown.
		return text.ToString().TrimStart('\n');
	}

	static void Describe(GameObject go, int depth, StringBuilder text)
	{
		text.Append('\n').Append(new string(' ', depth * 2)).Append(go.name);
		foreach (UILabel label in go.GetComponents<UILabel>())
			text.Append(" [label \"" + label.text + "\"]");
		foreach (UISprite sprite in go.GetComponents<UISprite>().Where(s => !string.IsNullOrEmpty(s.spriteName)))
			text.Append(" [sprite " + sprite.spriteName + (sprite.alpha < 1f ? " alpha " + sprite.alpha.ToString("0.##", CultureInfo.InvariantCulture) : "") + "]");
		foreach (Transform child in go.transform)
		{
			// An inactive child is skipped along with its whole subtree.
			if (child.gameObject.activeInHierarchy)
				Describe(child.gameObject, depth + 1, text);
		}
	}
}
