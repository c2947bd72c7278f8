// Stand-in for the Unity engine: game time, one fixed step of 0.02 s per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 0.02f;
		internal static double now;
		public static float timeScale = 1;
		public static float deltaTime => Step * timeScale;
		public static float fixedDeltaTime => Step * timeScale;
		public static float time => (float)now;
	}
}
