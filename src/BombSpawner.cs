/*
 * Repeatedly spawns a bomb prefab at this object's position and rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombSpawner : MonoBehaviour
{
    float delay = 0f;

    void Start()
    {
        delay = Random.Range(0.5f, 2f);

        StartCoroutine("Countdown");
    }

    IEnumerator Countdown()
    {
        yield return new WaitForSeconds(delay);

        Instantiate(Resources.Load("Bombs/Bomb"), transform.position, transform.rotation);

        // Restarts itself with the delay picked once in Start, so every cycle uses the same
        // interval.
        StartCoroutine("Countdown");
    }
}
