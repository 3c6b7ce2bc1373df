/*
 * Spawns a death prefab and destroys its own object when hit by anything tagged BombExplosion;
 * other collisions do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombDamage : MonoBehaviour
{
    IEnumerator OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "BombExplosion")
        {
            Instantiate(Resources.Load("AI/Death"), transform.position, transform.rotation);
            Destroy(gameObject);
        }

        yield return null;
    }
}
