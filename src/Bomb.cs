/*
 * Launches a spawned bomb with a random forward push, waits a random delay, flashes its material
 * between two shaders at quickening intervals, then swaps itself for an explosion prefab. Start
 * must set delay before Countdown runs, since Countdown reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    Shader highlightShader;
    Shader standardShader;
    Renderer rend;

    Rigidbody rb;

    float thrust = 0f;
    float delay = 0f;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // The integer overloads exclude the maximum, so thrust is 50 to 124 and delay is 1 or 2
        // seconds.
        thrust = Random.Range(50, 125);
        delay = Random.Range(1, 3);

        // A single push at launch; nothing applies force again.
        rb.AddForce(transform.forward * thrust);

        StartCoroutine("Countdown");
    }

    public IEnumerator Countdown()
    {
        yield return new WaitForSeconds(delay);

        standardShader = Shader.Find("Standard");
        highlightShader = Shader.Find("Scanline Highlight/Diffuse");
        rend = GetComponent<Renderer>();
        // Five 0.2 second flashes with gaps of 1, 0.5, 0.25 and 0.1 seconds make 2.85 seconds from
        // first flash to explosion.
        rend.material.shader = highlightShader;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = standardShader;
        yield return new WaitForSeconds(1);
        rend.material.shader = highlightShader;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = standardShader;
        yield return new WaitForSeconds(0.5f);
        rend.material.shader = highlightShader;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = standardShader;
        yield return new WaitForSeconds(0.25f);
        rend.material.shader = highlightShader;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = standardShader;
        yield return new WaitForSeconds(0.1f);
        rend.material.shader = highlightShader;
        yield return new WaitForSeconds(0.2f);
        rend.material.shader = standardShader;

        Instantiate(Resources.Load("Bombs/BombExplosion"), transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
