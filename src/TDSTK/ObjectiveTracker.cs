// The level's win condition: clear every spawner, kill, score and collect targets (0 = not required).
// With nothing required, surviving until the timer runs out wins; otherwise time running out loses.
using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	public class ObjectiveTracker : MonoBehaviour
	{
		public int stageCount = 1;
		public bool clearAllSpawner = true;
		public int killTarget;
		public int scoreTarget;
		public int collectTarget;

		/// <summary>
		/// A set, so reporting the same spawner twice counts once.
		/// </summary>
		private readonly HashSet<UnitSpawner> _clearedSpawners = new HashSet<UnitSpawner>();
		private int _killed;
		private int _collected;
		private bool _ended;

		/// <summary>
		/// Score is read from GameManager, so this only re-checks.
		/// </summary>
		public void GainScore() { CheckObjectiveComplete(); }

		public void ColletibleCollected(Collectible item)
		{
			_collected++;
			CheckObjectiveComplete();
		}

		public void SpawnerCleared(UnitSpawner spawner)
		{
			_clearedSpawners.Add(spawner);
			CheckObjectiveComplete();
		}

		/// <summary>
		/// Every unit passed here counts toward killTarget.
		/// </summary>
		public void UnitDestroyed(Unit unit)
		{
			_killed++;
			CheckObjectiveComplete();
		}

		public void CheckObjectiveComplete()
		{
			// _ended latches the first outcome, so later events cannot end the level again.
			if (_ended || GameManager.IsGameOver()) return;
			if (IsComplete())
			{
				_ended = true;
				// StagePass decides between the win and a portal to the next stage.
				if (GameManager.StagePass()) GameManager.GameOver(true);
				else GameManager.ShowPortal();
			}
			else if (GameManager.TimesUp())
			{
				// Time running out is seen only on a call to CheckObjectiveComplete.
				_ended = true;
				GameManager.GameOver(false);
			}
		}

		private bool IsComplete()
		{
			if (!clearAllSpawner && killTarget <= 0 && scoreTarget <= 0 && collectTarget <= 0)
				return GameManager.TimesUp();
			// An empty spawner list passes this check.
			if (clearAllSpawner)
				foreach (UnitSpawner spawner in UnitSpawnerTracker.GetAllSpawnerList())
					if (!_clearedSpawners.Contains(spawner)) return false;
			// E.g. killTarget 5 with 4 kills is false until the fifth UnitDestroyed.
			return _killed >= killTarget && GameManager.GetScore() >= scoreTarget && _collected >= collectTarget;
		}
	}
}
