// Stand-in for Unity's Time: a fixed step of 1/30 s per frame, scaled by timeScale, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		public const float frameStep = 1f / 30f;
		internal static double t, real;
		static float scale = 1f;

		public static float time { get { return (float)t; } }
		public static float deltaTime { get; private set; } = frameStep;
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			t += deltaTime;
			real += frameStep;
			frameCount++;
			deltaTime = frameStep * scale;
		}

		internal static void Reset()
		{
			t = real = 0;
			scale = 1f;
			deltaTime = frameStep;
			frameCount = 0;
		}
	}
}
