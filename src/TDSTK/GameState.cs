namespace TDSTK
{
	// State of a battle, kept by GameManager.
	public enum GameState { Playing, Paused, GameOver }
}
