// The scene table: each scene name the code loads, and the views in src/Resources that make it up.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The scene Program.Main loads when no scene name is given on its command line.
	/// </summary>
	public const string First = "Loading";

	/// <summary>
	/// Keys are the names passed to SceneManager.LoadScene; each value lists Resources paths that
	/// are instantiated in order.
	/// </summary>
	public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
	{
		{ "Loading", new[] { "Scenes/Loading" } },
		{ "DemoUI", new[] { "Scenes/DemoUI" } },
		{ "MainScene", new[] { "Scenes/MainScene" } },
		{ "EndlessRoad", new[] { "Scenes/EndlessRoad" } },
		{ "Waves", new[] { "Scenes/Waves" } },
		{ "Boss", new[] { "Scenes/Boss" } },
		{ "MatchingScene", new[] { "Scenes/MatchingScene" } },
		{ "wo", new[] { "Scenes/wo" } },
		{ "TestUI", new[] { "Scenes/TestUI" } },
		{ "TestDialog", new[] { "Scenes/TestDialog" } },
		{ "TestToastAndWaiting", new[] { "Scenes/TestToastAndWaiting" } },
		{ "TestBossLifebar", new[] { "Scenes/TestBossLifebar" } },
		{ "TextFont", new[] { "Scenes/TextFont" } },
		{ "TankPreview", new[] { "Scenes/TankPreview" } },
		{ "EnemyPreview", new[] { "Scenes/EnemyPreview" } },
	};

	public static void Install()
	{
		// Program.Start calls this before its first SceneManager.LoadScene.
		Engine.SceneBuilder = Build;
	}

	static bool Build(string name)
	{
		// Only the first view is checked for a loadable prefab.
		if (!Table.TryGetValue(name, out var views) || Resources.Load<GameObject>(views[0]) == null)
		{
			Console.WriteLine("scene " + name + " is not in the host's table");
			// An unknown name builds nothing.
			return false;
		}
		foreach (var view in views)
		{
			// E.g. "Boss" instantiates one copy of Scenes/Boss.
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>(view));
		}
		return true;
	}
}
