using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the debug lines show up while laying out the route.
/// </summary>
[ExecuteInEditMode]
public class waypointsController : MonoBehaviour
{
	public Transform bossDestiny;
	public Transform[] waypointOption;
	[Space(20)]
	public Transform nextPoint;
	float[] distances;
	float minDist;

	public Color drawLineColor = Color.white;

	// Start is called before the first frame update
	void Start()
	{
		distances = new float[waypointOption.Length];
		// 100 works as "no candidate yet"; options farther than that never replace nextPoint until
		// the reset.
		minDist = 100;
	}

	// Update is called once per frame
	void Update()
	{
		if (bossDestiny) {
			// Options added in the editor after Start need their own slots.
			if (distances.Length != waypointOption.Length) {
				distances = new float[waypointOption.Length];
			}
			for (int i = 0; i < waypointOption.Length; i++) {
				distances[i] = Vector2.Distance(bossDestiny.position, waypointOption [i].position);
				// Only a strictly closer option wins, and minDist only resets a second later, so
				// nextPoint stays put between resets.
				if (minDist > distances [i]) {
					minDist = distances [i];
					nextPoint = waypointOption [i];
					Invoke ("returnValueMinDist",1);
				}
			}
		}
		foreach (Transform point in waypointOption) {
			if (point) {
				Debug.DrawLine(transform.position,point.position,drawLineColor);
			}
		}
	}
		
	void returnValueMinDist()
	{
		minDist = 100;
	}
}
