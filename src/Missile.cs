/*
 * Flies a missile along its spawn facing. When it touches a trigger whose tag is outside the
 * ignore list, it spawns an explosion with radiusExplosion and amplitude 0.2 and removes itself.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{

    public float velMov;
    public float radiusExplosion;

    public GameObject explosion;

    private Rigidbody2D rb;

    private Vector3 dir;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        dir = transform.right;
    }

    void Update()
    {
        // Velocity is reapplied every frame, so the missile keeps a constant speed along the
        // direction fixed in Start.
        rb.velocity = (dir * velMov);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {

        if(collider.tag != "Player" && collider.tag != "TiroPlayer" && collider.tag != "Renderer" && collider.tag != "PlayerJump" && collider.tag != "PowerUp" && collider.tag != "powerBox" && collider.tag != "fire" && collider.tag != "TiroInimigo")
        {
            GameObject gm = Instantiate(explosion, transform.position, transform.rotation);
            gm.GetComponent<explosion>().radius = radiusExplosion;
            gm.GetComponent<explosion>().amplitude = 0.2f;

            Destroy(gameObject);
        }

    }

}
