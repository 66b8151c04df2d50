// Stands in for the engine's UnityEngine.ParticleSystem. No particles are made: a system plays
// from when it is made for its duration in game time (always, if it loops) until stopped.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public float emissionRate = 10f;

		bool mStopped;
		readonly double mStarted = Time.sTime;

		public bool isPlaying { get { return !mStopped && (loop || Time.sTime - mStarted < duration); } }

		public int particleCount { get { return 0; } }

		public void Stop() { mStopped = true; }
	}
}
