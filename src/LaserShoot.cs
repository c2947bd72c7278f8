/*
 * Draws a beam from this object along its facing to the first collider in colliderLayer, fades its
 * widths and lights each frame, and damages an enemy the beam reaches. Update rebuilds both line
 * renderers and moves the hit light, then raycasts again on enemyLayer. The object is removed when
 * the hit light's range fades to zero, or by the coroutine after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserShoot : MonoBehaviour
{
    public LineRenderer laser;
    public LineRenderer laserLight;
    [Space(5)]
    public Light hitLaserLight;
    public Light startLight;

    [Space(5)]
    public LayerMask colliderLayer;
    public LayerMask enemyLayer;

    void Start()
    {

        laser.useWorldSpace = true;

        laser.GetComponent<Renderer>().sortingOrder = 15;
        laserLight.GetComponent<Renderer>().sortingOrder = 15;


        StartCoroutine(waitToDestroy());

    }


    void Update()
    {
        RaycastHit2D ray = Physics2D.Raycast(transform.position, transform.right, Mathf.Infinity, colliderLayer);

        // With nothing hit, the beam runs on along the shot into open space.
        Vector2 end = ray ? ray.point : (Vector2)(transform.position + transform.right * 100);
        laser.SetPosition(0, transform.position);
        laser.SetPosition(1, end);

        laserLight.SetPosition(0, transform.position);
        laserLight.SetPosition(1, end);

        // The hit light sits at the beam's end point, at z −0.1.
        hitLaserLight.transform.position = new Vector3(end.x, end.y, -0.1f);


        // Lerp toward zero with t = rate × deltaTime decays exponentially: at 60 fps the laser
        // width keeps about 80% per frame, and the glow and hit light about 90%.
        laser.widthMultiplier = Mathf.Lerp(laser.widthMultiplier, 0, 12 * Time.deltaTime);
        laserLight.widthMultiplier = Mathf.Lerp(laserLight.widthMultiplier, 0, 6 * Time.deltaTime);

        hitLaserLight.range = Mathf.Lerp(hitLaserLight.range, 0, 6 * Time.deltaTime);
        startLight.range = Mathf.Lerp(startLight.range, 0, 3 * Time.deltaTime);

        RaycastHit2D ray2 = Physics2D.Raycast(transform.position, transform.right, Mathf.Infinity, enemyLayer);

        if (ray2)
        {
            // The enemy counts as hit only when the first obstacle point lies within 0.4 units of
            // it, so nothing stands in front, and only while the beam is still visible; 2 damage
            // is applied on every such frame.
            float dist = Vector2.Distance(ray2.collider.transform.position, ray.point);

            if(laser.widthMultiplier > 0.0001 && dist <= 0.4f)
            {
                ray2.collider.GetComponent<LifeEnemy>().setHit(true, 2);

            }
        }

        //Destroy Laser
        if (hitLaserLight.range <= 0)
        {
            Destroy(this.gameObject);
        }

    }

    IEnumerator waitToDestroy()
    {
        yield return new WaitForSeconds(5);
        Destroy(this.gameObject);
    }

}
