/*
 * Shows a chest sprite in one of three colours, closed or open according to the linked
 * boxCollect's open flag. ExecuteInEditMode makes Update run in the editor as well, so changing
 * boxColor updates the sprite there too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TypeBoxController : MonoBehaviour {

public enum colorBox	
	{
		YELLOW,
		BLUE,
		DARK,
	};
	public colorBox boxColor;
	public SpriteRenderer sprite;
	public boxCollect box;
	public yellowBox yellow;
	public BlueBox blue;
	public DarkBox dark;


	void Start () {



	}
	
	// Update is called once per frame
	void Update () {
	
		switch (boxColor)
		{
		    case colorBox.YELLOW:
			if (!box.open) {
					sprite.sprite = yellow.closedBox;
				} else {
					sprite.sprite = yellow.OpenBox;
				}

			break;

			case colorBox.BLUE:
			if (!box.open) {
				sprite.sprite = blue.closedBox;
			} else {
				sprite.sprite = blue.OpenBox;
			}

			break;
			case colorBox.DARK:
			
			if (!box.open) {
				sprite.sprite = dark.closedBox;
			} else {
				sprite.sprite = dark.OpenBox;
			}
			break;
		}
	
	}
}
