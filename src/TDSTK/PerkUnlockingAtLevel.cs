/*
 * Serializable list of perk IDs tied to one level, where Clone copies the list so the copy can be
 * edited independently.
 */
using System.Collections.Generic;

namespace TDSTK{

	[System.Serializable]
	public class PerkUnlockingAtLevel{
		public int level=1;
		public List<int> perkIDList=new List<int>();

		public PerkUnlockingAtLevel(int lvl=1){ level=lvl; }

		public PerkUnlockingAtLevel Clone(){
			var newOne=new PerkUnlockingAtLevel(level);
				newOne.perkIDList=new List<int>(perkIDList);
			return newOne;
		}
	}
}
