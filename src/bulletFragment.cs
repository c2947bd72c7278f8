/*
 * Moves a spent fragment with a random upward drift and spin that both ease to zero, and removes
 * it after five seconds. Its collider is switched on only while an obstacle lies close by.
 */
using UnityEngine;



public class bulletFragment : MonoBehaviour {

    public Transform fragmentBullet;

    private float velX;
    private float velY;
    private float correntVelX;
    private float correntVelY;

    private float velRot;
    private float correntRotVel;

    private Rigidbody2D rb;
    private BoxCollider2D _boxCollider;
    public LayerMask obstacleLayer;

    void Start() {
        rb = GetComponent<Rigidbody2D>();
        // X speed is in [-0.5, 0.5] and Y speed in [0.5, 2]; the integer Range gives spin from -50
        // to 49 degrees per frame.
        velX = Random.Range(-0.5f, 0.5f);
        velY = Random.Range(0.5f, 2f);
        velRot = Random.Range(-50, 50);

        _boxCollider = GetComponent<BoxCollider2D>();
    }

    void Update() {
        velX = Mathf.SmoothDamp(velX, 0, ref correntVelX, 0.5f);
        velY = Mathf.SmoothDamp(velY, 0, ref correntVelY, 0.5f);
        velRot = Mathf.SmoothDamp(velRot, 0, ref correntRotVel, 2f);

        fragmentBullet.Rotate(0, 0, velRot);

        // Destroy is scheduled five seconds ahead on every frame.
        Destroy(gameObject, 5);

    }

    void FixedUpdate() {
        // Overwrites the body's velocity on every physics step with the eased values.
        rb.velocity = new Vector2(velX, velY);

        // The probe box is 0.1 larger than the collider on each axis and centred on the transform,
        // ignoring any collider offset.
        if (Physics2D.OverlapBox(transform.position, new Vector2(_boxCollider.size.x + 0.1f, _boxCollider.size.y + 0.1f), 0, obstacleLayer)) {
            _boxCollider.enabled = true;
        } else {
            _boxCollider.enabled = false;
        }

    }


}
