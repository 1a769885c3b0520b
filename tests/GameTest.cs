/*
 * Base for the game tests: the constructor resets the engine, clears the writable statics of the
 * game's assemblies and reruns their static constructors, gives PlayerPrefs a fresh file and
 * English as the system language, hooks Debug.logged, and only then starts the host unless a
 * subclass passes false. Dispose unhooks the log and stops the web server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh: engine state, the scripts' statics and PlayerPrefs all new.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	protected readonly List<string> errors = new List<string>();
	readonly Action<string, bool> listen;

	protected GameTest(bool start = true)
	{
		Engine.Reset();
		foreach (Type t in typeof(Player).Assembly.GetTypes().Concat(typeof(Scenes).Assembly.GetTypes()))
		{
			if (t.IsGenericTypeDefinition || t.Name.StartsWith("<")) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// The static constructor runs after the clear, so it restores field initializers,
			// while fields that have no initializer stay at their default.
			if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
		}
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Application.systemLanguage = "EN";
		listen = (m, e) => { lock (log) { log.Add(m); if (e) errors.Add(m); } };
		Debug.logged += listen;
		if (start) Host.Start();
	}

	/// <summary>Runs a static constructor again (reflection's Invoke does not), so each test starts from the scripts' initial values.</summary>
	static void Rerun(ConstructorInfo cctor)
	{
		// skipVisibility lets this method call a static constructor that is private.
		DynamicMethod m = new DynamicMethod("rerun", null, Type.EmptyTypes, cctor.DeclaringType.Module, true);
		ILGenerator il = m.GetILGenerator();
		il.Emit(OpCodes.Call, cctor);
		il.Emit(OpCodes.Ret);
		((Action)m.CreateDelegate(typeof(Action)))();
	}

	public void Dispose()
	{
		Debug.logged -= listen;
		WebServer.Stop();
	}

	protected static void Run(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
	}

	protected static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static string Text(string name)
	{
		return ((TextMesh)GameObject.Find(name).GetComponent(typeof(TextMesh))).text;
	}
}
