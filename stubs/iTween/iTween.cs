// Stand-in for iTween (MoveTo/ScaleTo on scaled time, then the "oncomplete" message to the target).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves or scales the target toward the "x" and "y" entries only, leaving z as it was, unlike
/// iTween, and always sends "oncomplete" to the tweened object, ignoring "oncompletetarget".
/// </summary>
public class iTween : MonoBehaviour
{
	public enum LoopType { none }

	Hashtable _args;
	bool _scale, _local, _started;
	Vector3 _from, _to;
	float _time = 1f, _elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[((string)args[i]).ToLower()] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true);

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._scale = scale;
		tween._local = args.Contains("islocal") && (bool)args["islocal"];
		if (args.Contains("time"))
		{
			tween._time = Convert.ToSingle(args["time"]);
		}
	}

	Vector3 Value
	{
		get => _scale ? transform.localScale : _local ? transform.localPosition : transform.position;
		set
		{
			if (_scale) transform.localScale = value;
			else if (_local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		if (!_started)
		{
			_started = true;
			_from = _to = Value;
			if (_args.Contains("x")) _to.x = Convert.ToSingle(_args["x"]);
			if (_args.Contains("y")) _to.y = Convert.ToSingle(_args["y"]);
		}
		_elapsed = Math.Min(_elapsed + Time.deltaTime, _time);
		float p = _time > 0 ? _elapsed / _time : 1f;
		// iTween's default ease is easeOutExpo; "linear" keeps the pace even.
		float e = "linear".Equals(_args["easetype"]) || p >= 1f ? p : 1f - (float)Math.Pow(2, -10 * p);
		Value = _from + (_to - _from) * e;
		if (p < 1f)
		{
			return;
		}
		Destroy(this);
		if (_args["oncomplete"] is string method)
		{
			gameObject.SendMessage(method);
		}
	}
}
