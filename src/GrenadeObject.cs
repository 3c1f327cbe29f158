/*
 * Counts the fuse down by frame time each frame and deactivates the grenade once it reaches zero.
 */
using UnityEngine;

public class GrenadeObject : MonoBehaviour
{
    public float fuseTimeAmt;

    void Update()
    {
        fuseTimeAmt -= Time.deltaTime;
        if (fuseTimeAmt <= 0)
        {
            //Exploded: back to the pool.
            gameObject.SetActive(false);
        }
    }
}
