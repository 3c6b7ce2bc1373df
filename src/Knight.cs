/*
 * Survives scene loads and, every frame until it succeeds, enables the skinned mesh of an object
 * tagged KnightTag.
 */
using UnityEngine;

public class Knight : MonoBehaviour
{
    GameObject Player;
    GameObject Tag;

    bool IsPlayer = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!IsPlayer)
        {
            Player = GameObject.FindGameObjectWithTag("KnightTag");
            // Retries each frame until such an object exists.
            if (Player?.GetComponent<SkinnedMeshRenderer>() == null) return;

            Player.GetComponent<SkinnedMeshRenderer>().enabled = true;
            // After success the search stops for good.
            IsPlayer = true;
        }
    }
}
