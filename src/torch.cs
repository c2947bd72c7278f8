/*
 * Torch whose light range pulses between its starting range and half a unit below it. While off
 * screen, the animation and the light are switched off.
 */
using UnityEngine;

public class torch: MonoBehaviour {

	[Space(5)]
	[Header("Lights")]
	public Light _light;

	public float pulseSpeed;
	float pulseMin;
	float pulseRange;
	Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		GetComponent<SpriteRenderer> ().sortingOrder = -1;

		pulseRange = _light.range;
		// For example, a starting range of 3 pulses between 2.5 and 3.
		pulseMin = _light.range - 0.5f;
		anim.enabled = true;
		_light.enabled = true;
		// Update stays off until the torch becomes visible.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		_light.range = pulseMin + Mathf.PingPong (Time.time*pulseSpeed, pulseRange - pulseMin);
	}

	void OnBecameVisible ()  {
		this.enabled = true;
		anim.enabled = true;
		_light.enabled = true;
	}
	
	void OnBecameInvisible(){
		anim.enabled = false;
		_light.enabled = false;
		this.enabled = false;
	}
}
