// A stand-in for the Unity engine: immediate-mode GUI that remembers what was drawn last.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		/// <summary>The last DrawTexture call, for a host to read.</summary>
		public static (Texture image, Rect position, Color color) lastDrawn;

		public static void DrawTexture(Rect position, Texture image) => lastDrawn = (image, position, color);

		internal static void Reset()
		{
			color = Color.white;
			lastDrawn = default;
		}
	}
}
