using UnityEngine;

/// <summary>
/// Projectile that can home on a target, hits one collider or damages everything within
/// DamageRange, and removes itself after DestroyedTime.
/// </summary>
public class Bullets : MonoBehaviour
{
    [HideInInspector]
    public Transform Target;
    [HideInInspector]
    public string ShooteTag;
    [HideInInspector]
    public int Damage;
    [HideInInspector]
    public float DamageRange;
    [HideInInspector]
    public bool NoiseCamera;
    public Transform Effect;
    private Rigidbody rigidbody;
    public float DestroyedTime = 2;
    float RotationSpeed = 5; //The speed the bullet will rotate at towards the target
    float MovementSpeed = 10; //The speed the bullet will travel at
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        // The lifetime is read in Start, so a DestroyedTime set by the shooter right after
        // Instantiate still applies.
        Destroy(gameObject, DestroyedTime);
    }
    void Update()
    {
        //Will the bullet have a target to face?
        if (Target != null)
        {
            //Work out the direction the bullet will be facing
            Quaternion angle = Quaternion.LookRotation(Target.position - transform.position, Vector3.up);
            //Make the bullet turn towards the target over time...
            transform.rotation = Quaternion.Slerp(transform.rotation, angle, Time.deltaTime * RotationSpeed);
            //...and travel the way it is facing
            rigidbody.velocity = transform.forward * MovementSpeed;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Ignores the shooter's side, other bullets and "Attack" children.
        if (other.tag != ShooteTag && other.tag != "Bullet" && other.name != "Attack")
        {
            if (Effect != null)
            {
                Instantiate(Effect, transform.position, Quaternion.FromToRotation(Vector3.up, transform.up));
            }
            // A range of zero means single-target damage; anything larger becomes an area
            // explosion.
            if (DamageRange == 0)
            {
                other.transform.SendMessage("Damage", Damage, SendMessageOptions.DontRequireReceiver);
                Destroy(gameObject);
            }
            else
            {
                Explosion();
            }
        }
    }

    void Explosion()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, DamageRange);
        foreach (var hitCollider in hitColliders)
        {
            if( !hitCollider ) { continue; }
            // The area blast hurts every collider not tagged like the shooter, including untagged
            // ones.
            if (hitCollider.tag != ShooteTag)
            {
                hitCollider.transform.SendMessage("Damage", Damage, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (Effect != null)
        {
            Instantiate(Effect, transform.position, Quaternion.FromToRotation(Vector3.up, transform.up));
        }
        Destroy(gameObject);
        // Every explosion hides the plane target marker.
        GPManager.instance.PlaneTarget.GetComponent<Renderer>().enabled = false;
        if (NoiseCamera)
        {
            CameraNoise.instance.StartNoising();
        }
    }
}
