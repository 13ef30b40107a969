// Registry of the scene's unit spawners (static, so GameManager clears it for each level).
using System.Collections.Generic;

namespace TDSTK
{
	public static class UnitSpawnerTracker
	{
		private static readonly List<UnitSpawner> _spawnerList = new List<UnitSpawner>();

		public static List<UnitSpawner> GetAllSpawnerList() { return _spawnerList; }

		public static void AddSpawner(UnitSpawner spawner) { _spawnerList.Add(spawner); }

		public static void RemoveSpawner(UnitSpawner spawner) { _spawnerList.Remove(spawner); }

		public static void Clear() { _spawnerList.Clear(); }
	}
}
