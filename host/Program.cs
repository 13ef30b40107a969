// The start: plays the engine's part. Runs the start-up methods, builds the first scene, steps frames
// and takes a player's taps as commands from standard input (see README).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Scenes.First,
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TankGame"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Commands.Run(line, Console.Out))
			{
				break;
			}
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>
	/// What the engine does before the first frame: start-up methods, then the first scene.
	/// </summary>
	public static void Start(string scene, string persistentDataPath)
	{
		Engine.Reset(persistentDataPath);
		Scenes.Install();
		Engine.RunStartupMethods(typeof(LoadingSceneBegin).Assembly);
		SceneManager.LoadScene(scene);
		Engine.Step();
	}
}
