/*
 * Arms a boss fight when the player steps into this object's box. At Start the boss is hidden, the
 * doors are open and the BoxCollider2D is switched off, its size kept only for a manual OverlapBox
 * each physics step. On overlap the boss appears, the music swaps and the doors close, then the
 * camera shows targetToShow for two seconds while GameManager.lockAll is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider2D))]
public class EnabledBoss : MonoBehaviour
{
	public LayerMask playerLayer;
	Vector2 sizeBox;
	public Transform boss;
	public Transform targetToShow;
	public Animator[] doors;

	[Space(10)]
	[Header("Audio")]
	public AudioSource stop_this;
	public AudioSource play_this;

	// Start is called before the first frame update
	void Start()
	{
		boss.gameObject.SetActive (false);
		sizeBox = GetComponent<BoxCollider2D> ().size;
		GetComponent<BoxCollider2D> ().enabled = false;
		foreach (Animator door in doors) {
			door.SetBool ("aberto", true);
		}
	}

	void FixedUpdate()
	{
		// The box uses the collider's local size only, with no offset, rotation or scale applied.
		var overlapBox = Physics2D.OverlapBox (transform.position, sizeBox, 0, playerLayer);
		if (overlapBox) {
			boss.gameObject.SetActive(true);
			stop_this.enabled = false;
			play_this.enabled = true;
			foreach (Animator door in doors) {
				door.SetBool ("aberto", false);
			}
			StartCoroutine (disableThis());
		}
	}

	IEnumerator disableThis()
	{
		CameraController.instance.alternativeTarget = true;
		CameraController.instance.target = targetToShow.position;
		GameManager.instance.lockAll = true;
		yield return new WaitForSeconds(2);
		CameraController.instance.alternativeTarget = false;
		GameManager.instance.lockAll = false;
		// Disabling stops FixedUpdate, so the overlap check ends after the intro.
		this.enabled = false;
	}
}
