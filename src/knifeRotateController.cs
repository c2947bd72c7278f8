/*
 * Spins the knife each physics step unless paused and, while moving is set, loops it through the
 * point waypoints; hitting the player deals hitDamage, and hitting the player or an Inimigo-tagged
 * collider flips its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class knifeRotateController : MonoBehaviour
{
    public float velRot, maxDistance;
    public Transform[] point;
    public int hitDamage, idPoint;
    public bool moving;

    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

    }

    void FixedUpdate()
    {
        if (!GameManager.instance.paused)
        {
            transform.Rotate(0, 0, velRot * Time.deltaTime);

            if (moving)
            {
                // Moves at most maxDistance units per second toward the current waypoint.
                rb.position = Vector2.MoveTowards(transform.position, point[idPoint].position, maxDistance * Time.deltaTime); 

                if(transform.position == point[idPoint].position)
                {
                    idPoint++;
                }

            }
            // Wraps past the last waypoint, so with three points index 3 becomes 0.
            if(idPoint >= point.Length)
            {
                idPoint = 0;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.CompareTag("Player"))
        {
            PlayerController.instance.hit(hitDamage, true);
            Invoke("otherTarget", 0);
        }
        if (collider.CompareTag("Inimigo"))
        {
            Invoke("otherTarget", 0);
        }
    }

    void otherTarget()
    {
        // Only paths of one or two points flip between index 0 and 1; longer paths keep their
        // target.
        if (point.Length <= 2)
        {
            if (idPoint < 1)
            {
                idPoint = 1;
            }
            else
            {
                idPoint = 0;

            }
            CancelInvoke("otherTarget");
        }
    }
}
