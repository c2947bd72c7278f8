// Stand-in for the Unity engine: Debug prints its lines through the host.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
