// A level made of several stages (scenes joined by a portal); the level is the home "level".
// The stage index is static, since each stage scene makes a new mode component; a loss resets it.
using BridaRa;

namespace GameMode
{
	public class StageMode : EndlessRoadMode
	{
		private static int _stage;
		private int _stageCount = 1;

		private void OnEnable() { EventManager.AddListener<bool>(GameEvent.GameOver, OnGameOver); }
		private void OnDisable() { EventManager.RemoveListener<bool>(GameEvent.GameOver, OnGameOver); }

		private void OnGameOver(bool won)
		{
			if (!won) _stage = 0;
		}

		public void SetStage(int count)
		{
			_stageCount = count;
		}

		public override bool NextStage()
		{
			_stage++;
			if (_stage < _stageCount)
				return false;
			_stage = 0;
			return true;
		}
	}
}
