// The player's taps: one command a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Commands
{
	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		var rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "call":
				Call(rest, output);
				Engine.Step();
				break;
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(output);
				break;
			case "scene":
				SceneManager.LoadScene(rest);
				Engine.Step();
				break;
			case "click":
				var pressed = Find(rest, output);
				if (pressed != null)
				{
					Tap(() => UnityEngine.EventSystems.EventSystem.Click(pressed.gameObject), output);
					Engine.Step();
				}
				break;
			case "drag":
				// drag NAME [N] TARGET
				var names = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				var ends = names.Length > 1 ? new[] { Find(string.Join(" ", names.Take(names.Length - 1)), output), Find(names[names.Length - 1], output) } : new Transform[0];
				if (ends.Length == 2 && ends[0] != null && ends[1] != null)
				{
					Tap(() => UnityEngine.EventSystems.EventSystem.Press(ends[0].gameObject, ends[0].position), output);
					Engine.Step();
					Tap(() => UnityEngine.EventSystems.EventSystem.Drag(ends[1].position), output);
					Engine.Step();
					Tap(() => UnityEngine.EventSystems.EventSystem.Release(ends[1].position), output);
					Engine.Step();
				}
				break;
			case "stick":
				var axes = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
				Engine.FindAll<Joystick>().FirstOrDefault()?.SetInput(new Vector2(axes[0], axes[1]));
				break;
			case "network":
				Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// Invokes a public method on the first active instance of a type, as a button's click does.
	/// </summary>
	public static object Call(string text, TextWriter output)
	{
		var parts = text.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		var dot = parts[0].LastIndexOf('.');
		var typeName = parts[0].Substring(0, dot);
		var methodName = parts[0].Substring(dot + 1);
		var args = parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
		// A button wired to a hidden object still reaches it, so a hidden instance serves when no active one is there.
		var target = Engine.FindAll<Component>().Concat(Engine.FindAll<Component>(true))
			.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
		if (target == null)
		{
			output.WriteLine("no active " + typeName);
			return null;
		}
		var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null)
		{
			output.WriteLine("no public " + typeName + "." + methodName + " taking " + args.Length + " arguments");
			return null;
		}
		var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		try
		{
			return method.Invoke(target, values);
		}
		catch (TargetInvocationException e)
		{
			// As in the engine, a failing handler is logged and play goes on.
			output.WriteLine("Exception: " + e.InnerException);
			return null;
		}
	}

	/// <summary>
	/// The Nth active object of that name or path, or the end of a path ("NAME N", counted from 1 in hierarchy order; the first without N).
	/// </summary>
	static Transform Find(string text, TextWriter output)
	{
		var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var nth = 1;
		var name = words.Length > 1 && int.TryParse(words[words.Length - 1], out nth) ? string.Join(" ", words.Take(words.Length - 1)) : text;
		var found = Engine.Roots.SelectMany(r => Tree(r.transform))
			.Where(t => t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + name))
			.Skip(Math.Max(nth, 1) - 1).FirstOrDefault();
		if (found == null)
		{
			output.WriteLine("no active " + text);
		}
		return found;
	}

	static IEnumerable<Transform> Tree(Transform t)
	{
		return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));
	}

	/// <summary>
	/// As in the engine, a handler that throws under a tap is logged and play goes on.
	/// </summary>
	static void Tap(Action tap, TextWriter output)
	{
		try
		{
			tap();
		}
		catch (Exception e)
		{
			output.WriteLine("Exception: " + e);
		}
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
		{
			var found = Engine.FindAll<Component>().FirstOrDefault(c => c.gameObject.name == text);
			return found == null ? null : type == typeof(GameObject) ? found.gameObject : found.GetComponent(type);
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints the text of every active Text and TextMeshProUGUI with its object path.
	/// </summary>
	public static void Show(TextWriter output)
	{
		foreach (var text in Engine.FindAll<UnityEngine.UI.Text>())
		{
			Print(text, text.text, output);
		}
		foreach (var text in Engine.FindAll<TMPro.TMP_Text>())
		{
			Print(text, text.text, output);
		}
	}

	/// <summary>
	/// A disabled text, or one under a disabled canvas, is not on screen.
	/// </summary>
	static void Print(Behaviour text, string value, TextWriter output)
	{
		if (!text.enabled)
		{
			return;
		}
		for (var t = text.transform; t != null; t = t.parent)
		{
			var canvas = t.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled)
			{
				return;
			}
		}
		output.WriteLine(PathOf(text.transform) + ": " + value);
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
