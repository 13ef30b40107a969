// Spawns its waves one after another once the game is playing; a wave ends when all its units are
// dead, and after the last wave the spawner reports itself cleared to GameManager.
using System.Collections;
using System.Collections.Generic;
using BridaRa;
using UnityEngine;

namespace TDSTK
{
	public class UnitSpawner : MonoBehaviour
	{
		public float startDelay = 1;
		public TDSArea spawnArea;
		public List<Wave> waveList = new List<Wave>();

		[HideInInspector] public bool spawnStarted;

		/// <summary>
		/// Counts units of any wave whose destroy callback has run; SpawnUnit's callback is the
		/// only place that raises it.
		/// </summary>
		private int _killCount;

		public int GetKillCount() { return _killCount; }

		public int GetTotalUnits()
		{
			int total = 0;
			foreach (Wave wave in waveList)
				foreach (SubWave sub in wave.subWaveList)
					total += sub.count;
			return total;
		}

		private void Start()
		{
			UnitSpawnerTracker.AddSpawner(this);
			StartCoroutine(SpawnRoutine());
		}

		private void OnDestroy()
		{
			UnitSpawnerTracker.RemoveSpawner(this);
		}

		private IEnumerator SpawnRoutine()
		{
			while (!GameManager.IsGamePlaying()) yield return null;
			yield return new WaitForSeconds(startDelay);
			spawnStarted = true;

			for (int i = 0; i < waveList.Count; i++)
			{
				Wave wave = waveList[i];
				wave.waveID = i;
				EventManager.Broadcast<int>(GameEvent.StartSpawnWave, i);
				// Every subwave runs as its own coroutine at once, so each subwave's startDelay is
				// measured from the start of the wave.
				foreach (SubWave sub in wave.subWaveList)
					StartCoroutine(SpawnSubWave(wave, sub));
				while (wave.subWaveSpawned < wave.subWaveList.Count) yield return null;
				wave.spawned = true;
				while (wave.activeUnitCount > 0) yield return null;
				wave.Completed();
			}
			GameManager.UnitSpawnerCleared(this);
		}

		private IEnumerator SpawnSubWave(Wave wave, SubWave sub)
		{
			yield return new WaitForSeconds(sub.startDelay);
			for (int n = 0; n < sub.count; n++)
			{
				while (!GameManager.IsGamePlaying()) yield return null;
				if (sub.unit != null) SpawnUnit(wave, sub);
				// The last unit has no cooldown after it: with count 3 and spawnCD 2, units appear
				// at startDelay, +2 and +4, and the subwave is finished right after the third.
				if (n < sub.count - 1) yield return new WaitForSeconds(sub.spawnCD);
			}
			wave.subWaveSpawned++;
		}

		private void SpawnUnit(Wave wave, SubWave sub)
		{
			// A subwave's own area wins over the spawner's; with neither, the unit appears at the
			// spawner's transform.
			TDSArea area = sub.spawnArea != null ? sub.spawnArea : spawnArea;
			Vector3 pos = area != null ? area.GetPosition() : transform.position;
			Quaternion rot = area != null ? area.GetRotation() : transform.rotation;
			UnitAI unit = Instantiate(sub.unit.gameObject, pos, rot).GetComponent<UnitAI>();
			// Raised before the callback is set; the callback brings it back down and adds to the
			// kill count when the unit is destroyed.
			wave.activeUnitCount++;
			unit.SetDestroyCallback(() =>
			{
				_killCount++;
				wave.activeUnitCount--;
			});
		}
	}
}
