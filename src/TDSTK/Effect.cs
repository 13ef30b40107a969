namespace TDSTK
{
	// A timed effect on a unit. The unit keeps this very instance and counts duration down to 0;
	// a holder may end it early by setting duration to -1. ID 999 marks a temporary weapon (display only).
	[System.Serializable]
	public class Effect : Item
	{
		public float duration = 5;
		public bool stun;				// the unit neither moves nor fires
		public float speedMul;			// added to 1 for the move speed: 0.5 = half again as fast
		public float hpPerSecond;		// heals, or hurts when negative

		public Effect Clone() { return (Effect)MemberwiseClone(); }
	}
}
