// A game mode keeps its own saved level; GameManager adds one in Awake and asks it about levels and stages.
using UnityEngine;

namespace GameMode
{
	public abstract class GameModeBase : MonoBehaviour
	{
		public abstract int GetLevel();
		public abstract void AddLevel();

		// True when the level is finished (win), false when more stages remain (portal).
		public virtual bool NextStage()
		{
			return true;
		}
	}
}
