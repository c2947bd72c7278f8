/*
 * Drives a bullet along its facing through physics and stops it while the game is paused. On
 * trigger contact it explodes and damages enemies.
 */
using UnityEngine;

public class shoot : MonoBehaviour
{
    public float velMov;

    public Rigidbody2D rb;

    public GameObject explo;


    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        if (!GameManager.instance.paused)
        {
            rb.velocity = transform.right * velMov;
        }
        else
        {
            rb.velocity = new Vector2(0, 0);
        }

    }


    private void OnTriggerEnter2D(Collider2D collider)
    {

        // Destroy takes effect at the end of the frame, so the explosion still spawns at the
        // bullet's current position.
        if (collider.tag != "Player" && collider.tag != "TiroPlayer" && collider.tag != "Renderer" && collider.tag != "PlayerJump" && collider.tag != "PowerUp" && collider.tag != "powerBox" && collider.tag != "fire" && collider.tag != "TiroInimigo")
        {
            Destroy(this.gameObject);
            Instantiate(explo, transform.position, transform.rotation);
        }

        // These checks are independent: an Inimigo collider is not on the ignore list, so the
        // bullet both explodes and deals 1 damage.
        if (collider.CompareTag("Inimigo"))
        {
            collider.gameObject.GetComponent<LifeEnemy>().setHit(true, 1);
        }

        if (collider.CompareTag("SnakeBoss"))
        {
            collider.gameObject.GetComponent<AI_SnakeBoss>().setHit(1);
        }

    }


    /// <summary>
    /// Removes the bullet once no camera renders it.
    /// </summary>
    public void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

}
