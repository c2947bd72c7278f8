/*
 * Drifts a smoke puff along its starting direction at a speed that decays toward zero, bouncing
 * off obstacles. The collider is enabled only while overlapping obstacleLayer, so collisions, and
 * the bounces they cause, occur only near obstacles.
 */
using UnityEngine;

public class smokeParticle : MonoBehaviour
{
    public LayerMask obstacleLayer;
    public bool randomAngle;
    private float velMov;
    private float angleZ;
    Vector3 dir;
    CircleCollider2D _circleCollider;
    Rigidbody2D rb;
    
    void Start()
    {
        if (randomAngle)
        {
            // The integer overload returns 0 to 359; without randomAngle, angleZ stays 0 and the
            // puff moves along world right.
            angleZ = Random.Range(0, 360);
        }

        transform.eulerAngles = new Vector3(0, 0, angleZ);
        _circleCollider = GetComponent<CircleCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        dir = transform.right;
        // The starting speed is random, between 0 and 1.
        velMov = Random.value;
    }
    
    private void FixedUpdate()
    {
        if (Physics2D.OverlapCircle(transform.position, _circleCollider.radius, obstacleLayer))
        {
            _circleCollider.enabled = true;
        }
        else
        {
            _circleCollider.enabled = false;
        }
    }
    
    void Update()
    {
        rb.velocity = dir * velMov;
        // Each frame the speed drops by 0.5 × deltaTime of itself, about 0.83% per frame at 60
        // fps.
        velMov = Mathf.Lerp(velMov, 0, 0.5f * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Vector2 inNormal = collision.contacts[0].normal;
        // The new direction takes effect when Update next sets the velocity.
        dir = Vector2.Reflect(dir, inNormal);
    }

    public void autoDestroy()
    {
        Destroy(this.gameObject);
    }
}
