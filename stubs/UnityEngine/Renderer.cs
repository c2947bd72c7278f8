// Stand-in for the Unity engine: Renderer, the base of the drawn components; every enabled one counts as seen.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		[NonSerialized] internal bool seen;
		[NonSerialized] internal readonly int born = Host.FrameCount;
		[NonSerialized] Material materialValue;
		public Material material { get => materialValue ??= new Material(); set => materialValue = value; }
	}
}
