/*
 * Plays the death sequence of a snake boss once its RedSnakeBossController life reaches zero.
 * Starting at index 1, it destroys one body part every half second with an explosion in its place.
 * When the index passes the array it shows the localized final text, swaps the audio sources and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class snakeBoss_DeadController : MonoBehaviour
{
	public RedSnakeBossController boss;
	public GameObject exp;
	public GameObject[] body;
	int idBody;
	float timeDestoy;

	[Header("final text")]
	[Space(10)]
	public Animator animFinalText;
	public Text txtFinal;
	public string ing_txt,pt_txt;

	[Header("audio controller")]
	[Space(10)]
	public AudioSource audioForPlay;
	public AudioSource audioForStop;

	// Start is called before the first frame update
	void Start()
	{
		idBody = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (boss.life <= 0) {
			// The first frame only moves to index 1, so body[0] is never removed here.
			if (idBody == 0) {
				idBody += 1;
			}
			else if (idBody > 0) {
				timeDestoy += Time.deltaTime;
				if (timeDestoy >= 0.5f) {
					// Destroy is deferred to the end of the frame, so the next line can still read
					// the part's position.
					Destroy (body [idBody].gameObject);
					Instantiate (exp, body [idBody].transform.position, body [idBody].transform.rotation);
					timeDestoy = 0;
					idBody += 1;
				}
			}
			// With three parts, body[1] goes at 0.5 s, body[2] at 1 s, and then the sequence ends.
			if (idBody >= body.Length) {
				destroyThis ();
			}
		}
	}

	void destroyThis()
	{
		// A missing key reads as 0, which selects the English text.
		if (PlayerPrefs.GetInt ("linguageCode") >= 1) {
			txtFinal.text = pt_txt;			
		} else {
			txtFinal.text = ing_txt;		
		}

		if (!animFinalText.GetBool ("enabled")) {
			animFinalText.SetBool ("enabled", true);
		}
		if (audioForPlay) {
			audioForPlay.enabled = true;
		}
		if (audioForStop) {
			audioForStop.enabled = false;
		}
		Destroy (gameObject);
	}
}
