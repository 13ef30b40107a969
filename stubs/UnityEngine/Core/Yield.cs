// Stand-in for Unity's coroutine yield types: YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal int gen;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Stays 0.9 until done, then 1; Unity's rises as loading proceeds.
		/// </summary>
		public float progress => isDone ? 1 : 0.9f;
		public bool allowSceneActivation { get; set; } = true;
	}
}
