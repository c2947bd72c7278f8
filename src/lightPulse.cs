using UnityEngine;

public class lightPulse : MonoBehaviour {

	Light _light;
	public float pulseSpeed;
	public float pulseMin;
	float pulseRange;

	// Use this for initialization
	void Start () {
		_light = GetComponent<Light> ();
		pulseRange = _light.range;
	}
	
	// Update is called once per frame
	void Update () {
	

		// With range 5 and pulseMin 3, the range swings between 3 and 5 at pulseSpeed.
		_light.range = pulseMin + Mathf.PingPong (Time.time*pulseSpeed, pulseRange - pulseMin);
	}
}
