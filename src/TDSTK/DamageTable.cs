using UnityEngine;

namespace TDSTK
{
	// Required on the GameManager object. Every damage type hits every armour type at full value,
	// so the table holds no data yet.
	public class DamageTable : MonoBehaviour
	{
	}
}
