// A level made of several stages (scenes joined by a portal); the level is the home "level".
// The stage index is static, since each stage scene makes a new mode component; a start that does
// not come through the portal (from home, after a loss or an exit) begins at the first stage.
namespace GameMode
{
	public class StageMode : EndlessRoadMode
	{
		private static int _stage;
		private static bool _portal;
		private int _stageCount = 1;

		private void Awake()
		{
			if (!_portal) _stage = 0;
			_portal = false;
		}

		public void SetStage(int count)
		{
			_stageCount = count;
		}

		public override bool NextStage()
		{
			_stage++;
			_portal = _stage < _stageCount;
			if (_portal)
				return false;
			_stage = 0;
			return true;
		}
	}
}
