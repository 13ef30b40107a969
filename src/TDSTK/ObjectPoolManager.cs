using System.Collections.Generic;
using UnityEngine;

// Reuses instances of prefabs (shots, hit effects, markers). One free list per prefab; a delayed
// unspawn only applies to the spawn it was asked for, so a reused object is never taken back early.
public static class ObjectPoolManager
{
	private static readonly Dictionary<GameObject, List<GameObject>> FreeLists = new Dictionary<GameObject, List<GameObject>>();
	private static readonly Dictionary<GameObject, GameObject> PrefabOf = new Dictionary<GameObject, GameObject>();
	private static readonly Dictionary<GameObject, int> SpawnCount = new Dictionary<GameObject, int>();
	private static readonly List<(GameObject obj, int spawn, float time)> Pending = new List<(GameObject, int, float)>();
	private static Clock _clock;

	// Runs the delayed unspawns each frame.
	private class Clock : MonoBehaviour
	{
		private void Update()
		{
			for (int i = Pending.Count - 1; i >= 0; i--)
			{
				var p = Pending[i];
				if (p.obj && Time.time < p.time) continue;
				Pending.RemoveAt(i);
				if (p.obj && CountOf(p.obj) == p.spawn) Unspawn(p.obj);
			}
		}
	}

	// Fills the pool with count inactive instances.
	public static void New(GameObject prefab, int count)
	{
		for (int i = 0; i < count; i++) Unspawn(Make(prefab));
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Take(prefab);
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.SetActive(true);
		return obj;
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, float activeDuration)
	{
		GameObject obj = Spawn(prefab, pos, rot);
		if (activeDuration > 0) Unspawn(obj, activeDuration);
		return obj;
	}

	// Returned inactive: the caller places it and then activates it. A duration <= 0 means no auto unspawn.
	public static GameObject Spawn(GameObject prefab, float activeDuration)
	{
		if (!prefab) return null;
		GameObject obj = Take(prefab);
		if (activeDuration > 0) Unspawn(obj, activeDuration);
		return obj;
	}

	// Back to its pool; an object that never came from a pool is destroyed.
	public static void Unspawn(GameObject obj)
	{
		if (!obj) return;
		if (!PrefabOf.TryGetValue(obj, out GameObject prefab))
		{
			Object.Destroy(obj);
			return;
		}
		SpawnCount[obj]++;
		obj.SetActive(false);
		List<GameObject> free = FreeLists[prefab];
		if (!free.Contains(obj)) free.Add(obj);
	}

	public static void Unspawn(GameObject obj, float delay)
	{
		if (!obj) return;
		if (delay <= 0)
		{
			Unspawn(obj);
			return;
		}
		if (!_clock)
		{
			_clock = new GameObject("ObjectPoolClock").AddComponent<Clock>();
			Object.DontDestroyOnLoad(_clock.gameObject);
		}
		Pending.Add((obj, CountOf(obj), Time.time + delay));
	}

	// Spawns so far of a pooled object, -1 for one that never came from a pool.
	private static int CountOf(GameObject obj) { return SpawnCount.TryGetValue(obj, out int n) ? n : -1; }

	private static GameObject Take(GameObject prefab)
	{
		GameObject obj = null;
		if (FreeLists.TryGetValue(prefab, out List<GameObject> free))
		{
			free.RemoveAll(o => !o);	// pooled objects die with their scene
			if (free.Count > 0)
			{
				obj = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}
		if (!obj) obj = Make(prefab);
		SpawnCount[obj]++;
		return obj;
	}

	private static GameObject Make(GameObject prefab)
	{
		GameObject obj = Object.Instantiate(prefab);
		if (!FreeLists.ContainsKey(prefab)) FreeLists[prefab] = new List<GameObject>();
		PrefabOf[obj] = prefab;
		SpawnCount[obj] = 0;
		return obj;
	}
}
