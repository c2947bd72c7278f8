// A stand-in for the Unity engine: renderers, lights, animators, audio sources and cameras that hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public sealed class MeshRenderer : Renderer { }

	/// <summary>
	/// Holds exactly two points and has no positionCount, unlike Unity's LineRenderer.
	/// </summary>
	public sealed class LineRenderer : Renderer
	{
		readonly Vector3[] positions = new Vector3[2];
		public float widthMultiplier = 1;
		public bool useWorldSpace = true;

		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}

	public sealed class Light : Behaviour
	{
		public float range = 10;
	}

	public sealed class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}

	/// <summary>No sound is made: isPlaying is true from Play until Stop.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>An orthographic 2D view of orthographicSize around the camera's position.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic = true, useOcclusionCulling = true, allowHDR = true, allowMSAA = true;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		/// <summary>
		/// Uses orthographic math and ignores rotation even when orthographic is false, where Unity
		/// projects by perspective.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
		}
	}
}
