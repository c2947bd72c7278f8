using UnityEngine;

/// <summary>
/// Pulsing glow of a closed box; disableGlow hides it for good.
/// </summary>
public class spriteGlow : MonoBehaviour {

	public SpriteRenderer glow;
	public float pulseSpeed;

	void Update () {
		glow.enabled = true;
		Color c = glow.color;
		c.a = Mathf.PingPong (Time.time * pulseSpeed, 1);
		glow.color = c;
	}

	public void disableGlow () {
		glow.enabled = false;
		this.enabled = false;
	}
}
