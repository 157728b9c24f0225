// Stand-in for Unity's AudioSource and AudioClip: playback state only, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float endTime = -1f;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;

		// Playing from Play until the clip's length has passed (or Stop).
		public bool isPlaying { get { return endTime >= 0f && Time.realtimeSinceStartup < endTime; } }

		public void Play()
		{
			if (clip != null)
				endTime = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop() { endTime = -1f; }

		void Awake()
		{
			if (playOnAwake)
				Play();
		}
	}
}
