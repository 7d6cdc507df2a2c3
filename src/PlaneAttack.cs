using UnityEngine;

/// <summary>
/// Sits on the plane's child named "Attack": while a collider stays in its trigger zone, that collider
/// is the plane's objectHit (bullets pass, as in Bullets); when it leaves, the plane's hit is cleared.
/// </summary>
public class PlaneAttack : MonoBehaviour
{
    PlanesController Plane;
    void Awake()
    {
        Plane = transform.parent.GetComponent<PlanesController>();
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Bullet")
        {
            return;
        }
        Plane.objectHit = other.transform;
        Plane.CollisionWithThing = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (Plane.objectHit == other.transform)
        {
            Plane.objectHit = null;
            Plane.CollisionWithThing = false;
        }
    }
}
