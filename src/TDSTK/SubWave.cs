// One group of a wave: count units of one prefab, one every spawnCD seconds after startDelay.
namespace TDSTK
{
	[System.Serializable]
	public class SubWave
	{
		public UnitAI unit;
		public int count = 1;
		public float startDelay;
		public float spawnCD = 1;
		public TDSArea spawnArea;	// null: the spawner's area
	}
}
