// Stands in for the engine's UnityEngine.AudioSource and AudioClip. Nothing is heard: a source
// that is played counts as playing for its clip's length in real time (every clip is a blank
// of 1 s), or until stopped if it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		bool mPlaying;
		float mPlayedAt;

		public bool isPlaying
		{
			get { return mPlaying && clip != null && (loop || Time.realtimeSinceStartup - mPlayedAt < clip.length); }
		}

		public void Play()
		{
			mPlaying = true;
			mPlayedAt = Time.realtimeSinceStartup;
		}

		public void Stop() { mPlaying = false; }
	}
}
