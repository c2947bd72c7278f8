/*
 * Door driven by its aberto animator flag. A normal door shows prompt 0 when the player is near
 * and holds a key, or prompt 1 when they hold none. It opens on E and spends one key. With
 * closeThisDoor set, it starts open and shuts once the player is within twice radius and above it.
 */
using UnityEngine;

public class doorController : MonoBehaviour {

	public Animator anim;

	public LayerMask playerLayer;

	public float radius;
	bool open;
	bool player;

	public bool closeThisDoor;

	// Use this for initialization
	void Start () {
		this.enabled = false;

		if (closeThisDoor) {
			open = true;
		}
	}
	
	void FixedUpdate () {
	
		anim.SetBool ("aberto",open);


		if (!closeThisDoor) {
			player = Physics2D.OverlapCircle (transform.position, radius, playerLayer);
			
			
			if(player && GameManager.instance.qntKey > 0 && !open)
			{
			cheatsController.instance.openCheats (0);

				if(Input.GetKey (KeyCode.E))
				{
					// open becomes true on the first E press, so only one key is spent.
					open = true;
					GameManager.instance.qntKey--;
					cheatsController.instance.closeCheats (0);
					cheatsController.instance.closeCheats (1);
					
				}
			}
			
			
			if(player && GameManager.instance.qntKey <= 0 && !open)
			{
			cheatsController.instance.openCheats (1);

			}
			
			// Prompts close when the player is outside radius but inside twice radius.
			if(!player && (Physics2D.OverlapCircle(transform.position, radius *2, playerLayer)) && !open)
			{
			cheatsController.instance.closeCheats (0);
			cheatsController.instance.closeCheats (1);
			}
		} else {
			if(Physics2D.OverlapCircle(transform.position, radius *2, playerLayer)){
			      if(PlayerController.instance.transform.position.y > transform.position.y){
					open = false;
				}
			}

		}

	}
	void OnBecameVisible ()  {
		this.enabled = true;
	}
	
	void OnBecameInvisible(){
		this.enabled = false;
	}
}
