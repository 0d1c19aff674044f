/*
 * Each frame, casts a ray from this object toward the player ship, up to `distance` long and
 * hitting only colliders on the "MainCamera" layer. While that ray hits and this object's renderer
 * is off screen, a pooled marker sits at the hit point, turned toward this object and scaled by
 * how near the hit is. In every other case, including when this component is disabled,
 * DisableTarget hides the marker and drops it.
 */
using UnityEngine;

public class EnemyNotification : MonoBehaviour
{
    public GameObject target;
    GameObject player;
    /// <summary>
    /// The marker currently on show, or null when none is out; DisableTarget resets it so a later
    /// frame asks the pool again.
    /// </summary>
    GameObject targetInstantiated;
    GameObject gameController;
    public float distance;
    public float targetDistance;
    public float percent;
    Rect screenBoarder;
    void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (ShipController.instance != null)
        {
            // Points from this object to the ship, so the ray goes toward the ship; negating it
            // later gives the direction back toward this object.
            Vector2 vectorBetween = ShipController.instance.transform.position - transform.position;
            vectorBetween.Normalize();

            RaycastHit2D hit = Physics2D.Raycast(transform.position, vectorBetween, distance, 1 << LayerMask.NameToLayer("MainCamera"));
            if (hit.collider != null)
            {


                if (GetComponent<Renderer>() != null)
                {
                    if (GetComponent<Renderer>().isVisible == false)
                    {
                        if (targetInstantiated == null)
                        {
                            // Asked for only when no marker is held, so one marker is reused
                            // across frames until DisableTarget releases it.
                            targetInstantiated = NewSpawnPool.instance.getGameObject(target);

                        }
                       
                        targetInstantiated.transform.position = hit.point;
                        // Subtracting 90 degrees turns the sprite's local up axis along the
                        // ship-to-this-object direction.
                        targetInstantiated.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(-vectorBetween.y, -vectorBetween.x)
                                                                          * Mathf.Rad2Deg - 90f, Vector3.forward);
                        Size(hit.point);
                    }
                    else
                    {
                        DisableTarget();
                    }
                }
                else
                {
                    DisableTarget();
                }
            }
            else
            {
                DisableTarget();
            }
        }
        else
        {
            DisableTarget();
        }


    }

    void DisableTarget()
    {
        if (targetInstantiated != null)
        {
            targetInstantiated.SetActive(false);
            targetInstantiated = null;
        }
    }

    void Size(Vector3 cameraHit)
    {

        targetDistance = Vector3.Distance(transform.position, cameraHit);
     
        // Closer hits give bigger markers: with distance 20 and a hit 5 away, percent is 15/20 =
        // 0.75. The raycast length caps targetDistance at distance, so the result stays within 0
        // to 1.
        percent = Mathf.Abs(distance - targetDistance) / distance;
      
        if (targetInstantiated != null)
        {
          
            targetInstantiated.transform.localScale = new Vector3(percent,  percent, 1);
        }
    }
    /// <summary>
    /// Hides the marker when this object is disabled, so it is not left on screen.
    /// </summary>
    void OnDisable()
    {
        DisableTarget();
    }
}
