/*
 * Counts the live snake segments and opens the level's final portal once none remain. Segments
 * raise qntSnake in their Start and lower it on death. Update keeps the portal hidden until the
 * count reaches zero, then runs showPortal once: it shows the portal, points the camera at it,
 * unlocks an achievement, swaps music and shows the final text, and after two seconds it destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SnakeBossController : MonoBehaviour
{
	public static SnakeBossController instance;
	public Transform finalPortal;
	public int qntSnake;
	/// <summary>
	/// Shared speed for SnakeIABoss segments, raised by 0.25 on each of their deaths.
	/// </summary>
	public float velMov;

	public Animator animFinalText;
	public Text txtFinal;
	public string ing_txt,pt_txt;

	private PlayerController _player;

	[Header("sounds controller")]
	[Space(10)]
	public AudioSource stopThis;
	public AudioSource playThis;
	bool _showPortal;

	void Awake()
	{
		// Set in Awake so segments can reach it from their Start.
		instance = this;
	}
	void Start()
	{
		_player = PlayerController.instance;
	}

	// Update is called once per frame
	void Update()
	{
		// _showPortal makes the coroutine start once; before that the portal is hidden every
		// frame.
		if (qntSnake <= 0 && !_showPortal) {
			StartCoroutine (showPortal());
		} else if(!_showPortal){
			finalPortal.gameObject.SetActive (false);
		}

	}


	IEnumerator showPortal()
	{
		_showPortal = true;
		finalPortal.gameObject.SetActive (true);
		CameraController.instance.target = finalPortal.position;
		CameraController.instance.alternativeTarget = true;
		Steam_Events.UnlockAchive ("centipede_hunter_achievement");
		stopThis.enabled = false;
		playThis.enabled = true;
		// A zero-delay Invoke still runs FinalText on a later update, not inside this call.
		Invoke ("FinalText",0);
		yield return new WaitForSeconds(2);
		CameraController.instance.alternativeTarget = false;
		Destroy (this.gameObject);
	}

	void FinalText()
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
	}
}
