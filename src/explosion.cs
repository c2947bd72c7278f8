/*
 * A one-shot explosion that hits everything inside a circle of radius for a short window, then
 * plays a brief visual sequence and destroys itself. Start sizes and jitters the child sprite,
 * shakes the camera and starts two coroutine chains. One chain closes the hit window after 0.05 s.
 * The other whitens the sprite, spawns the fire and effect prefabs, swaps in the end sprite and
 * destroys the object, with 0.1 s between steps. FixedUpdate runs the overlap checks while the
 * window is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class explosion : MonoBehaviour {

	public LayerMask playerLayer;
	public LayerMask enemyLayer;
	public LayerMask grenadeLayer;
	public LayerMask objectLayer;
	public LayerMask SnakeBossLayer;
	public LayerMask tntLayer;

	/// <summary>
	/// Targets are hit on every physics step while this is true, so the same target may be hit more
	/// than once within the first 0.05 s.
	/// </summary>
	private bool explosionHit = true;
	
	public float radius;
	public float amplitude;

	[Space(5)]
	public GameObject fireExplosion;
	public GameObject explosionEffect;
	public Sprite endExplosion;

	private float shakeAmplitude;
	private float shakeDuration;
	private SpriteRenderer _sprite;
	
	// Use this for initialization
	void Start () {
		
		_sprite = GetComponentInChildren<SpriteRenderer>();
		_sprite.color = Color.black;

		_sprite.transform.localScale = new Vector3(radius, radius, 0);
		// amplitude jitters the sprite off centre, and each later stage picks a new offset.
		_sprite.transform.localPosition = Random.insideUnitCircle * amplitude;

		// shakeAmplitude is private and set only here, so the shake is radius / 2, e.g. radius 3
		// shakes by 1.5 for 0.5 s.
		if(shakeAmplitude <= 0){
			shakeAmplitude = radius / 2;
		}
		
		shakeDuration = .5f;
		CameraController.instance.shake(shakeAmplitude, shakeDuration);

		StartCoroutine(waitToSetColorWhite());
		StartCoroutine(setFalseExplosionHit());
		
	}

	void FixedUpdate()
	{
		if(explosionHit){
			//Verificar se tocou no player
			if((Physics2D.OverlapCircle(transform.position, radius, playerLayer))){
				// OverlapCircle returns one collider at most, so the player takes one hit per step
				// however many of its colliders overlap.
				PlayerController.instance.hit(4, true);
			}
			//Verificar se tocou na granada
			foreach(Collider2D _grenade in Physics2D.OverlapCircleAll(transform.position, radius, grenadeLayer)){
				// Each collider found on these layers must carry the named component, or
				// GetComponent returns null and the call throws.
				_grenade.gameObject.GetComponent<Grenade>().startExplosion(true);
			}
			//Verificar se tocou em alguma estrutura destrutivel
			foreach(Collider2D _object in Physics2D.OverlapCircleAll(transform.position, radius, objectLayer)){
				_object.gameObject.GetComponent<Objects>().destroyItem();
			}
			//Verificar se tocou em inimigos
			foreach(Collider2D _enemy in Physics2D.OverlapCircleAll(transform.position, radius, enemyLayer)){
				_enemy.gameObject.GetComponent<LifeEnemy>().setHit(true, 10);
			}
			//Verificar se tocou em algum pedaço da cobra do boss
			foreach(Collider2D _snakeBox in Physics2D.OverlapCircleAll(transform.position, radius, SnakeBossLayer)){
				_snakeBox.gameObject.GetComponent<AI_SnakeBoss>().setHit(10);
			}
			//Verificar se tocou em algum painel TNT
			foreach(Collider2D _TNT in Physics2D.OverlapCircleAll(transform.position, radius, tntLayer)){
				_TNT.gameObject.GetComponent<TNT>().explode();
			}
		}
	}

	IEnumerator waitToSetColorWhite(){
		yield return new WaitForSeconds(.1f);
		
		_sprite.transform.localPosition = Random.insideUnitCircle * amplitude;
		_sprite.color = Color.white;

		//criar fogo
		GameObject fire = Instantiate(fireExplosion, this.transform.position, this.transform.rotation);
		// Fire is scaled to the diameter, radius * 2, while the effect is scaled by radius like
		// the sprite.
		fire.transform.localScale = new Vector3(radius * 2, radius * 2, 1);

		//criar efeito de explosão
		GameObject effect = Instantiate(explosionEffect, this.transform.position, this.transform.rotation);
		effect.transform.localScale = new Vector3(radius, radius, 1);

		StartCoroutine(WaitToEndExplosion());
	}

	IEnumerator WaitToEndExplosion(){
		yield return new WaitForSeconds(.1f);
		
		_sprite.transform.localPosition = Random.insideUnitCircle * amplitude;
		_sprite.color = Color.white;
		_sprite.sprite = endExplosion;
		
		if(Random.value > 0.5f){
			_sprite.flipX = true;
		}else{
			_sprite.flipX = false;
		}

		if(Random.value > 0.5f){
			_sprite.flipY = true;
		}else{
			_sprite.flipY = false;
		}

		StartCoroutine(waitToDestroyExplosion());
	}

	IEnumerator waitToDestroyExplosion(){
		yield return new WaitForSeconds(.1f);

		Destroy(this.gameObject);
	}

	IEnumerator setFalseExplosionHit(){
		yield return new WaitForSeconds(.05f);
		explosionHit = false;
	}

}
