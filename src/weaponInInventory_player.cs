/*
 * Shows the player's second weapon as a carried sprite each frame, on a side chosen by whether the
 * player sprite is flipped. It hides every renderer when the player does not carry two weapons.
 */
using UnityEngine;

public class weaponInInventory_player : MonoBehaviour {
    [Space(5)]
    [Header("flip x = false")]
    public SpriteRenderer weaponSpriteLeft;
    public SpriteRenderer weaponOutlineLeft;
    [Space(5)]
    [Header("flip x = true")]
    public SpriteRenderer weaponSpriteRight;
    public SpriteRenderer weaponOutlineRight;

    [Space(5)]
    public Sprite[] weaponsPack;
    public Sprite[] outlinesPack;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (PlayerController.instance.twoWeapons) {


            int id = PlayerController.instance.idWeapon2;
            // Only one side's pair is enabled at a time: the left pair when the player is
            // unflipped, the right pair when flipped.
            if (!PlayerController.instance.sprite.flipX) {
                weaponSpriteLeft.sprite = weaponsPack[id];
                weaponOutlineLeft.sprite = outlinesPack[id];

                weaponSpriteLeft.enabled = true;
                weaponOutlineLeft.enabled = true;
                weaponSpriteRight.enabled = false;
                weaponOutlineRight.enabled = false;


            } else {


                weaponSpriteRight.sprite = weaponsPack[id];
                weaponOutlineRight.sprite = outlinesPack[id];
                weaponSpriteLeft.enabled = false;
                weaponOutlineLeft.enabled = false;
                weaponSpriteRight.enabled = true;
                weaponOutlineRight.enabled = true;
            }

        } else {
            weaponSpriteLeft.enabled = false;
            weaponOutlineLeft.enabled = false;
            weaponSpriteRight.enabled = false;
            weaponOutlineRight.enabled = false;
        }
    }
}
