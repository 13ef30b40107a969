// The home screen's level ("第N关"), saved under "level"; adding one also advances the pass-level achievement.
namespace GameMode
{
	public class EndlessRoadMode : GameModeBase
	{
		public override int GetLevel() { return GamePlayerData.GetLevel(); }
		public override void AddLevel() { GamePlayerData.AddLevel(1); }
	}
}
