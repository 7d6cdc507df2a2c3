/*
 * Destroys its own game object destroy seconds after Start runs.
 */
using UnityEngine;

public class DestroyingTime : MonoBehaviour
{
    public float destroy = 1;
    void Start()
    {
        Destroy(gameObject, destroy);
    }
}
