using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	// The effect definitions, loaded once from Resources/DB/EffectDB; callers get copies.
	public class EffectDB : ScriptableObject
	{
		public List<Effect> effectList = new List<Effect>();

		private static EffectDB _db;

		private static List<Effect> GetList()
		{
			if (!_db) _db = Resources.Load<EffectDB>("DB/EffectDB");
			return _db ? _db.effectList : new List<Effect>();
		}

		// The list index of the effect with this ID, or -1 if there is none.
		public static int GetEffectIndex(int effectID)
		{
			return GetList().FindIndex(e => e.ID == effectID);
		}

		public static Effect CloneItem(int index) { return GetList()[index].Clone(); }
	}
}
