// A stand-in for the Unity engine: the UI components the scripts use (no drawing).
namespace UnityEngine
{
	/// <summary>A UI element's alpha; a fade moves it from its value at the start to the target over the duration.</summary>
	public sealed class CanvasRenderer : Component
	{
		float from = 1, to = 1, start, duration;

		public float GetAlpha() => duration <= 0 ? to : Mathf.Lerp(from, to, (Time.time - start) / duration);

		public void SetAlpha(float alpha)
		{
			from = to = alpha;
			duration = 0;
		}

		internal void Fade(float alpha, float seconds)
		{
			from = GetAlpha();
			to = alpha;
			start = Time.time;
			duration = seconds;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer c = GetComponent<CanvasRenderer>();
				return c ? c : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Scrollbar : MonoBehaviour
	{
		float current;

		public float value
		{
			get => current;
			set => current = Mathf.Clamp01(value);
		}
	}
}
