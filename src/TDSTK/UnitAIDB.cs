using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	// The enemy prefabs, in preview order, from Resources/DB/UnitAIDB.
	public class UnitAIDB : ScriptableObject
	{
		public List<UnitAI> unitList = new List<UnitAI>();

		public static List<UnitAI> Load()
		{
			UnitAIDB db = Resources.Load<UnitAIDB>("DB/UnitAIDB");
			return db ? db.unitList : new List<UnitAI>();
		}
	}
}
