// Stand-in for Unity's ParticleSystem and ParticleEmitter: emission state only, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float endTime = -1f;

		public float duration = 1f;
		public bool loop;
		public float emissionRate { get; set; } = 10f;

		// Alive from Play until Stop, or until its duration has passed when it does not loop.
		public bool IsAlive(bool withChildren)
		{
			if (!withChildren)
				return endTime >= 0f && (loop || Time.time < endTime);
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>())
				if (p.IsAlive(false))
					return true;
			return false;
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this })
				p.endTime = Time.time + p.duration;
		}

		public void Stop()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>())
				p.endTime = -1f;
		}
	}

	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}
}
