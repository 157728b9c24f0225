// Stand-in for Unity's Screen: a fixed size, settable.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static int sleepTimeout { get; set; }

		static Screen() { Reset(); }
		internal static void Reset()
		{
			width = 960;
			height = 640;
			sleepTimeout = -2;
		}
	}
}
