/*
 * Serializable item record of a name, icon and ID, where -1 is the default ID.
 */
using UnityEngine;

namespace TDSTK{
	[System.Serializable]
	public class Item{
		public string name;
		public Sprite icon;
		public int ID=-1;

		public Item(int id=-1, string n="", Sprite ic=null){
			ID=id;
			name=n;
			icon=ic;
		}
	}
}
