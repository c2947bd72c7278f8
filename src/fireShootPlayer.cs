/*
 * Moves a fire projectile along its local x axis while the game is unpaused. It replaces itself
 * with a fire object when it touches a collider outside the ignored tags, or when timeDestroy runs
 * out.
 */
using UnityEngine;

public class fireShootPlayer : MonoBehaviour
{

    public float velMov, timeDestroy;

    public GameObject fire;

    void Start()
    {
                
    }


    void Update()
    {
        if (!GameManager.instance.paused)
        {
            // Translate works in local space, so the shot follows its spawn rotation.
            transform.Translate(velMov * Time.deltaTime, 0, 0);
        }

        Invoke("destroyThis", timeDestroy);

    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Colliders tagged Inimigo, FireShootPlayer, Renderer or Player let the shot pass without
        // stopping it.
        if(!collider.CompareTag("Inimigo") && !collider.CompareTag("FireShootPlayer") && !collider.CompareTag("Renderer") && !collider.CompareTag("Player"))
        {
            Instantiate(fire, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    void destroyThis()
    {
        Instantiate(fire, transform.position, transform.rotation);
        Destroy(gameObject);
    }

}
