// Boss battles: the level is saved under "bossLevel".
namespace GameMode
{
	public class BossMode : GameModeBase
	{
		public override int GetLevel() { return GamePlayerData.GetBossLevel(); }
		public override void AddLevel() { GamePlayerData.AddBossLevel(1); }
	}
}
