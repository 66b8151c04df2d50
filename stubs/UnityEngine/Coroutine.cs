// Stands in for the game engine's yield instructions: YieldInstruction, Coroutine (what
// StartCoroutine gives; yielding it waits for its end), WaitForSeconds (scaled game time) and
// AsyncOperation (waits until done). EngineLoop runs the coroutines.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		internal object mWait;       // what the last step yielded
		internal double mWakeTime;   // for a WaitForSeconds
		internal int mFrame;         // the frame of the last step
		internal bool mDone;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	// Loading here is immediate, so an operation is done from the start.
	public class AsyncOperation : YieldInstruction
	{
		internal bool isDone = true;
	}
}
