/*
 * Moves a grenade along its spawn facing at a speed that eases toward zero, and blows it up when
 * an enemy overlaps it or when its fuse and flash phase end. Start fixes the direction and begins
 * the fuse coroutine. FixedUpdate applies the speed. Update eases the speed, makes the collider
 * solid just before an obstacle and checks for enemies. OnCollisionEnter2D bounces the grenade and
 * turns it back into a trigger. Both explosion paths spawn the same prefab with radius 0.5 and
 * amplitude 0.15.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grenade : MonoBehaviour
{

    public LayerMask obstacleLayer, enemyLayer;

    public GameObject explosion;
    public float velMov;
    [Space (5)]
    public float timeExplosion;

    private SpriteRenderer _sprite;
    private Rigidbody2D rb;
    private CircleCollider2D _circleCollider;
    private Vector2 dir;

    /// <summary>
    /// Ease rate for velMov; each bounce adds 2, so after one bounce the speed decays three times
    /// as fast.
    /// </summary>
    private float smoothTime = 1f;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        _circleCollider = GetComponent<CircleCollider2D>();
        _sprite = GetComponentInChildren<SpriteRenderer>();
        _circleCollider.isTrigger = true;

        // The travel direction is set to the facing at spawn and changes only by reflection on
        // bounces.
        dir = transform.right;

        StartCoroutine(flashToExplode(1, 0.1f));
        _sprite.material.SetFloat("_SelfIllum", 0.5f);
    }

    private void FixedUpdate()
    {
        rb.velocity = dir * velMov;        
    }

    void Update()
    {
        // Lerp with t = smoothTime × deltaTime eases the speed toward zero: at 60 fps with
        // smoothTime 1, the speed drops by about 1.7% per frame.
        velMov = Mathf.Lerp(velMov, 0, smoothTime * Time.deltaTime);

        // The collider stays a trigger until an obstacle lies within 0.25 units ahead; only then
        // does it go solid, so OnCollisionEnter2D can fire and bounce it.
        if (Physics2D.Raycast(transform.position, dir, 0.25f, obstacleLayer))
        {
            _circleCollider.isTrigger = false;
        }

        if (Physics2D.OverlapCircle(transform.position, 0.05f, enemyLayer))
        {
            startExplosion(true);
        }
    }
    
    public void startExplosion(bool _enabled)
    {
        if (_enabled)
        {
            GameObject gm = Instantiate(explosion, transform.position, transform.rotation);
            gm.GetComponent<explosion>().radius = 0.5f;
            gm.GetComponent<explosion>().amplitude = 0.15f;

            Destroy(gameObject);
        }
    }


    IEnumerator flashToExplode(float time, float intervalTime)
    {
        yield return new WaitForSeconds(timeExplosion);

        float elapsedTime = 0f;
        int index = 0;

        // A pause at the fuse's end holds the flashing until play resumes.
        while (GameManager.instance.paused)
        {
            yield return null;
        }
        if (!GameManager.instance.paused)
        {
            while (elapsedTime < time)
            {
                // index % 2 alternates 0 and 1 to toggle the flash, and the wait shrinks by 0.01
                // per step (0.1, 0.09, 0.08…), so the flashing speeds up.
                _sprite.material.SetFloat("_FlashAmount", index % 2);

                elapsedTime += Time.deltaTime;
                index++;

                yield return new WaitForSeconds(intervalTime);
                intervalTime -= 0.01f;
            }
        }

        if (elapsedTime >= time)
        {
            GameObject gm = Instantiate(explosion, this.transform.position, this.transform.rotation);
            gm.GetComponent<explosion>().radius = 0.5f;
            gm.GetComponent<explosion>().amplitude = 0.15f;

            Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Vector2 normal = collision.contacts[0].normal;

        // Reflect mirrors the travel direction off the contact normal, e.g. dir (1, 0) hitting a
        // wall with normal (-1, 0) becomes (-1, 0).
        dir = Vector2.Reflect(dir, normal);
        smoothTime += 2;
        _circleCollider.isTrigger = true;
    }

}
