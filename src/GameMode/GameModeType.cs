// The game mode a battle scene runs; the order is serialized in GameManager.gameMode.
namespace GameMode
{
	public enum GameModeType { Boss, Waves, EndlessRoad, Stage }
}
