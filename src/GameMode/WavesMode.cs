// Wave battles: the level is saved under "waveLevel".
namespace GameMode
{
	public class WavesMode : GameModeBase
	{
		public override int GetLevel() { return GamePlayerData.GetWaveLevel(); }
		public override void AddLevel() { GamePlayerData.AddWaveLevel(1); }
	}
}
