// A stand-in for the Unity engine: the application as the host runs it.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool quitRequested;
		public static int targetFrameRate = -1;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.PersistentDataPath);
				return Host.PersistentDataPath;
			}
		}

		public static void Quit()
		{
			quitRequested = true;
			Host.Print("[quit]");
		}

		public static void OpenURL(string url) => Host.Print("[url] " + url);

		internal static void Reset()
		{
			quitRequested = false;
			targetFrameRate = -1;
		}
	}
}
