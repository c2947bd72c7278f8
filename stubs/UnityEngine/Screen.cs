// A stand-in for the Unity engine: a screen with a short fixed list of resolutions.
namespace UnityEngine
{
	/// <summary>
	/// Screen size and mode kept in fields; SetResolution ignores the refresh rate, unlike Unity.
	/// </summary>
	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;

		public static Resolution[] resolutions => new[]
		{
			new Resolution { width = 800, height = 600, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1366, height = 768, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset() => SetResolution(1920, 1080, true);
	}
}
