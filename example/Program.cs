/*
 * Drives the game from the console instead of clicks. Main points PlayerPrefs at a JSON file in
 * the user's profile, Start boots the local web server and the first scene, and then Main passes
 * each input line to Execute. Execute splits the line into words and hands them to engine calls,
 * to Set, which writes static members by reflection, or to Show, which prints the scene's texts
 * and ships. Commands that change the scene run one or more frames after they act. A failing
 * command is reported and the loop goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part: builds each scene's objects (Scenes), runs frames and takes typed commands in place of clicks.
/// </summary>
public static class Host
{
	public static void Main(string[] args)
	{
		// Set before Start, so the path is in place before any scene is built.
		PlayerPrefs.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".seagame-prefs.json");
		Start();
		string line;
		// The loop stops when a quit is requested, when input ends (ReadLine returns null), or
		// when Execute returns false.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
			if (!Execute(line)) break;
		PlayerPrefs.Save(); // as the engine writes them on quit
		WebServer.Stop();
	}

	/// <summary>Starts the stand-in web server, sets the scene hook and runs the first scene until it hands on.</summary>
	public static void Start()
	{
		// WebServer.Start returns the server's URL. It is stored in Scenes for GameConfig and in
		// MultiplayerConfig.wwwUrl, so leaderboard requests go to the same server.
		Scenes.serverUrl = WebServer.Start(Path.Combine(AppContext.BaseDirectory, "server"));
		MultiplayerConfig.wwwUrl = Scenes.serverUrl;
		// The hook must be set before the first LoadLevel so that every scene, the first one
		// included, is built by Scenes.Build.
		Application.sceneBuilder = Scenes.Build;
		Application.LoadLevel(LoadingLevel.levelStart);
		Engine.Frame();
		// Runs up to 300 more frames while the start scene is still loaded. The cap keeps a start
		// scene that never moves on from hanging startup.
		for (int i = 0; i < 300 && Application.loadedLevelName == LoadingLevel.levelStart; i++) Engine.Frame();
		Engine.Frame();
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Execute(string line)
	{
		// Splits on spaces and tabs and drops empty entries, so a blank line returns true without
		// being echoed.
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				// A missing or malformed argument throws here, and the catch below prints "Command
				// failed" instead of ending the loop.
				case "frames": Engine.Frames(int.Parse(w[1])); break;
				// The invariant culture makes "0.5" parse the same on every system locale.
				case "wait": Engine.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "load": Application.LoadLevel(w[1]); Engine.Frames(2); break;
				// Find also returns inactive objects, so open can show a window that starts
				// hidden.
				case "open": case "close": Find(w[1]).SetActive(w[0] == "open"); Engine.Frame(); break;
				case "send":
					GameObject g = Find(w[1]);
					// Three words send no argument. Four words send one argument typed by Parse.
					// More words send all remaining words as strings through Engine.Send.
					if (w.Length == 3) g.SendMessage(w[2]);
					else if (w.Length == 4) g.SendMessage(w[2], Parse(w[3]));
					else Engine.Send(g, w[2], w.Skip(3).ToArray<object>(), true);
					Engine.Frame();
					break;
				case "set": Set(w[1], w[2]); break;
				case "show": Show(); break;
				default: Console.WriteLine("Commands: frames N, wait SECONDS, load SCENE, send OBJECT METHOD [ARG...], open OBJECT, close OBJECT, set Type.member VALUE, show, quit"); break;
			}
		}
		catch (Exception e) { Console.WriteLine("Command failed: " + e.Message); }
		// Also false when the command itself requested a quit, so Main stops reading.
		return !Application.quitRequested;
	}

	/// <summary>An object by name, active ones first, inactive ones too.</summary>
	static GameObject Find(string name)
	{
		// Inactive objects sort after active ones. OrderBy is stable, so among equally active
		// objects the first name match wins.
		GameObject g = ((GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject))).OrderBy(x => x.activeInHierarchy ? 0 : 1).FirstOrDefault(x => x.name == name);
		if (g == null) throw new ArgumentException("no object " + name);
		return g;
	}

	static object Parse(string s)
	{
		int i;
		float f;
		bool b;
		// Int is tried before float, so "3" becomes int 3, "3.5" becomes float 3.5, "true" becomes
		// a bool, and anything else stays a string.
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(s, out b)) return b;
		return s;
	}

	/// <summary>Sets a static field or property (adds to a list), following further members on its value, as the inspector would.</summary>
	static void Set(string path, string value)
	{
		string[] parts = path.Split('.');
		// The type is looked up in the game's assembly, then in the host's, then as
		// UnityEngine.<name> in the engine's assembly.
		Type type = typeof(Player).Assembly.GetType(parts[0]) ?? typeof(Host).Assembly.GetType(parts[0]) ?? typeof(Engine).Assembly.GetType("UnityEngine." + parts[0]);
		if (type == null) throw new ArgumentException("no type " + parts[0]);
		// A null target makes the first member access static. Later steps read instance members
		// from the value of the previous member.
		object target = null;
		// Example: "Scenes.multiHour 6" gives parts ["Scenes", "multiHour"]. At i = 1 the last
		// member is reached, and "6" is converted to int and stored.
		for (int i = 1; i < parts.Length; i++)
		{
			const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
			FieldInfo f = type.GetField(parts[i], any);
			PropertyInfo p = f == null ? type.GetProperty(parts[i], any) : null;
			if (f == null && p == null) throw new ArgumentException("no member " + parts[i]);
			Type mt = f != null ? f.FieldType : p.PropertyType;
			// When the last member is a generic list, the converted value is appended and nothing
			// is replaced.
			if (i == parts.Length - 1 && mt.IsGenericType && typeof(System.Collections.IList).IsAssignableFrom(mt))
			{
				((System.Collections.IList)(f != null ? f.GetValue(target) : p.GetValue(target))).Add(Engine.ConvertArg(value, mt.GetGenericArguments()[0]));
				Console.WriteLine(path + " += " + value);
				return;
			}
			if (i == parts.Length - 1)
			{
				object v = Engine.ConvertArg(value, mt);
				if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
				Console.WriteLine(path + " = " + v);
				return;
			}
			// An intermediate member's value becomes the next target, and the member's declared
			// type is searched for the next name.
			target = f != null ? f.GetValue(target) : p.GetValue(target);
			type = mt;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		// Texts with null or empty text are skipped. Line breaks are indented so that multi-line
		// texts stay readable.
		foreach (TextMesh t in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", "\n    "));
		foreach (Ship s in (Ship[])UnityEngine.Object.FindObjectsOfType(typeof(Ship)))
			Console.WriteLine("  ship " + s.name + ": party " + s.party + ", hullLeft " + s.manifest.hullLeft);
	}
}
