using UnityEngine;
using System.Collections.Generic;

namespace TDSTK {
	[System.Serializable]
	public class Wave{
		
		[HideInInspector]
		public int waveID=-1;
		
		public List<SubWave> subWaveList=new List<SubWave>();
		
		public int scoreGain=0;
		
		[HideInInspector]
		public int activeUnitCount=0;	//for each wave, how many remaining unit
		
		[HideInInspector]
		public int subWaveSpawned=0;		//how many subWave have been spawned for this wave
		[HideInInspector]
		public bool spawned=false;		//if this wave has been spawned
		[HideInInspector]
		public bool cleared=false;		//if all subWave spawned and enemies all killed
		
		
		/// <summary>
		/// Every new wave starts with one default SubWave.
		/// </summary>
		public Wave(){ subWaveList.Add(new SubWave()); }
		
		public void Completed(){
			// Each call awards scoreGain, whether or not cleared was already true.
			cleared = true;
			GameManager.GainScore(scoreGain);
		}
		
	}

}
