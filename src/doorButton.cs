/*
 * Data for either a door or a floor button, chosen by thisIs. A one-click button checks each
 * physics step for a collider on activeLayer inside its box. On the first touch it points a green
 * or red arrow at its door. It then sets the door's openDoor flag, which the door's Update passes
 * to its animator as aberto.
 */
using UnityEngine;

[System.Serializable]
public class door{

	public bool openDoor;
	public Animator myAnim;
	public AudioSource myAudio;
}

[System.Serializable]
public class buttonDoor{

	public doorButton myDoor;
	public bool oneClickToOpen;
	public Animator myAnim;
	public LayerMask activeLayer;
	public Vector2 sizeBoxCollider;
	public bool onButton;
	public bool green;
	public bool red;
	public AudioSource myAudio;
}

public class doorButton : MonoBehaviour {

	public type thisIs;
	public enum type { DOOR, BUTTON };
	public door _door;
	public buttonDoor _button;

	[Space(15)]
	public bool _disabled;

	// Use this for initialization
	void Start () {
		_button.onButton = false;
		// The script stays off until it is visible, and remains off while _disabled is set.
		this.enabled = false;
	}
	
	void FixedUpdate () {

		if(thisIs == type.BUTTON)
		if(_button.oneClickToOpen)
		{
			// onButton is never reset here, so once touched the button stays pressed.
			if(Physics2D.OverlapBox (transform.position, _button.sizeBoxCollider, 0, _button.activeLayer))
			{
				if(!_button.onButton)
				if(_button.green)
				{
					arrows.instance.setGreenDestiny(_button.myDoor.transform.position);
				}else if(!_button.onButton)
				if(_button.red)
				{
					arrows.instance.setRedDestiny(_button.myDoor.transform.position);
				}

				_button.onButton = true;
				_button.myDoor._door.openDoor = true;
			}

			_button.myAnim.SetBool("onButton", _button.onButton);

		}
	
	}

	void Update()
	{
		if(thisIs == type.DOOR){
			_door.myAnim.SetBool("aberto", _door.openDoor);
				}
	}

	public void openDoor() {

		_door.myAudio.Play ();
	
	}

	public void buttonOn(){
		_button.myAudio.Play ();
	}


	public void OnBecameVisible ()  {
		if(!_disabled){
			this.enabled = true;
		}
	}
	
	public void OnBecameInvisible(){
		this.enabled = false;
	}

}
