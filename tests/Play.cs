using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, each test with its own persistentDataPath, and records the
/// scenes the code asks for.
/// </summary>
static class Play
{
	public static readonly List<string> AskedScenes = new List<string>();

	public static void Start(string scene = Scenes.First, Action beforeScene = null)
	{
		Engine.Reset(Path.Combine(Path.GetTempPath(), "tankgame-tests", Guid.NewGuid().ToString("N")));
		// Tests keep a fixed random sequence; each start of the host seeds anew.
		UnityEngine.Random.InitState(0);
		ResetStatics(typeof(LoadingSceneBegin).Assembly);
		beforeScene?.Invoke();
		Scenes.Install();
		var build = Engine.SceneBuilder;
		AskedScenes.Clear();
		Engine.SceneBuilder = name =>
		{
			AskedScenes.Add(name);
			return build(name);
		};
		Engine.RunStartupMethods(typeof(LoadingSceneBegin).Assembly);
		if (scene != null)
		{
			SceneManager.LoadScene(scene);
		}
		Engine.Step();
	}

	/// <summary>
	/// Gives the game's static fields their start values again, as a new process would.
	/// </summary>
	static void ResetStatics(Assembly game)
	{
		foreach (var type in game.GetTypes().Where(t => !t.ContainsGenericParameters && !t.IsDefined(typeof(CompilerGeneratedAttribute))))
		{
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// A type initializer runs once through reflection; a call from IL runs it again.
				var init = new DynamicMethod("init", null, Type.EmptyTypes, type, true);
				var il = init.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				init.Invoke(null, null);
			}
		}
	}

	public static void Wait(float seconds) => Engine.Run(seconds);

	/// <summary>
	/// Taps the Nth active object of that name or path, as the host's click does.
	/// </summary>
	public static void Click(string name)
	{
		var output = new StringWriter();
		Commands.Run("click " + name, output);
		Assert.Equal("", output.ToString());
	}

	public static void Call(string method)
	{
		Commands.Run("call " + method, TextWriter.Null);
	}

	public static string Show()
	{
		var output = new StringWriter();
		Commands.Show(output);
		return output.ToString();
	}

	public static T Find<T>() where T : Component => Engine.FindAll<T>().FirstOrDefault();
}
