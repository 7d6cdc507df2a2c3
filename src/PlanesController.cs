/*
 * Drives a plane forward and makes it fight whatever opposing unit is placed in objectHit from
 * outside this class. Each frame while the battle runs, CheckObjectHit either keeps it flying or
 * locks a target, and on later frames aims the model and calls Shooting, which spawns a bullet
 * prefab from Resources and fills in its Bullets fields. Bullets deliver hits through the Damage
 * message, which drains Health and the ProgressBar child together and destroys the plane at zero.
 */
using UnityEngine;

public class PlanesController : MonoBehaviour
{
    public bool Stop;
    public int Health = 10;
    [HideInInspector]
    public bool CollisionWithThing;
    [HideInInspector]
    public Transform objectHit;
    public Transform currentTarget;
    public float enginePower = 10f;
    public Transform Model;
    public AudioClip DestroyedSound;
    private float power;
    Vector3 StartingRotation;
    public Transform PointerR;
    public Transform PointerL;
    public weapons Weapon;
    float FiringTimer;
    void Start()
    {
        // The ProgressBar_Army child must exist; it gets the same starting Health so both count
        // down together in Damage.
        transform.Find("ProgressBar_Army").GetComponent<ProgressBar>().StartHealt(Health);
        StartingRotation = Model.localEulerAngles;
        // A heading of exactly 90 degrees on Y fires from the left pointer, any other heading from
        // the right.
        if (PointerR != null && PointerL != null)
        {
            if (transform.eulerAngles.y == 90)
            {
                Weapon.fringPointer = PointerL;
            }
            else
            {
                Weapon.fringPointer = PointerR;
            }
        }
    }
    /// <summary>
    /// False while a target is locked, which holds the plane in place.
    /// </summary>
    bool Drive = true;
    void Update()
    {
        if (!Stop && GPManager.StartBattle && !GPManager.LevelCompleted && !GPManager.LevelLost)
        {
            CheckObjectHit();
          
            if (Drive)
            {
                if (power < enginePower)
                {
                    // Power ramps by 0.1 per frame toward enginePower, so with the default 10 full
                    // speed comes after about 100 frames, and the last step may end slightly above
                    // it.
                    power = power + 0.1f;
                }
                transform.position += transform.forward * power * Time.deltaTime;
            }
        }

    }
    void CheckObjectHit()
    {
        if (objectHit != null)
        {
            // && binds before ||, so this reads: an Enemy seen by a non-Enemy plane, or a Player
            // seen by a non-Player plane.
            if (objectHit.tag == "Enemy" && transform.tag != "Enemy" || objectHit.tag == "Player" && transform.tag != "Player")
            {
                if (currentTarget == null)
                {
                    // A hit on a child named Attack targets its parent, the unit itself.
                    if (objectHit.name == "Attack")
                    {
                        currentTarget = objectHit.parent;
                    }
                    else
                    {
                        currentTarget = objectHit;
                    }
                    // The first frame only locks the target; aiming and firing start on the next
                    // frame.
                    Drive = false;
                }
                else
                {
                    // Gates aren't tracked: the model is set to zero local yaw, keeping its
                    // starting X and Z tilt.
                    if (currentTarget.name == "Enemy_Gate" || currentTarget.name == "Player_Gate")
                    {
                        Model.localEulerAngles = new Vector3(StartingRotation.x, 0, StartingRotation.z);
                    }
                    else
                    {
                        RotateToTheTarget();
                    }
                    Shooting();
                }
            }
            else
            {
                // A friendly or untagged hit resumes flying, but currentTarget stays set.
                Model.localEulerAngles = new Vector3(StartingRotation.x, 0, StartingRotation.z);
                Drive = true;
            }
        }
        else
        {
            Model.localEulerAngles = new Vector3(StartingRotation.x, 0, StartingRotation.z);
            Drive = true;
        }
	}
    void RotateToTheTarget()
    {
        Model.LookAt(currentTarget.position);
        // LookAt may tilt the model, so only the new yaw is kept and pitch and roll return to
        // their start values.
        Model.localEulerAngles = new Vector3(StartingRotation.x, Model.localEulerAngles.y, StartingRotation.z);
    }
    void Shooting()
    {
  	// FiringTimer holds the earliest next shot time; a firingRate of 0.5 allows at most two shots
  	// a second.
  	if ( Time.time > FiringTimer ) {
            FiringTimer = Time.time + Weapon.firingRate;
            // The prefab is loaded by weaponName from the Weapons folder under Resources and
            // spawned at the firing pointer.
            Transform BulletClon = Instantiate( Resources.Load("Weapons/" + Weapon.weaponName, typeof(Transform)), Weapon.fringPointer.position , Weapon.fringPointer.rotation ) as Transform;
            // Shots at a gate fly straight along the pointer and keep the prefab's lifetime; other
            // shots are pushed toward the target and home on it for 3 seconds, set before the
            // bullet's Start reads DestroyedTime.
            if (currentTarget.name == "Enemy_Gate" || currentTarget.name == "Player_Gate")
            {
                BulletClon.GetComponent<Rigidbody>().AddForce(BulletClon.forward * Weapon.firingPower);
            }
            else
            {
                Vector3 Direction = (currentTarget.position - BulletClon.position).normalized;
                BulletClon.GetComponent<Rigidbody>().AddForce(Direction * Weapon.firingPower);
                BulletClon.GetComponent<Bullets>().Target = currentTarget;
                BulletClon.GetComponent<Bullets>().DestroyedTime = 3;

            }
            // ShooteTag lets the bullet skip the shooter's own side, and a DamageRange of 0 means
            // a single-target hit instead of an area blast.
            BulletClon.GetComponent<Bullets>().ShooteTag = transform.tag;
            BulletClon.GetComponent<Bullets>().Damage = Weapon.damage;
            BulletClon.GetComponent<Bullets>().DamageRange = Weapon.damageRange;
            if (Weapon.ShootEffect != null)
            {
                // Twin-pointer planes show a muzzle effect at both pointers, though only one
                // bullet is fired.
                if (PointerR != null && PointerL != null)
                {
                    Instantiate(Weapon.ShootEffect, PointerL.position, Weapon.fringPointer.rotation);
                    Instantiate(Weapon.ShootEffect, PointerR.position, Weapon.fringPointer.rotation);
                }
                else
                {
                    Instantiate(Weapon.ShootEffect, Weapon.fringPointer.position, Weapon.fringPointer.rotation);
                }
            }
        }
    }
    /// <summary>
    /// Invoked by name through SendMessage, as Bullets do; a plane with 10 health hit for 500 drops
    /// to -490 and is destroyed.
    /// </summary>
    void Damage( int damage)
    {
        // A unit already at zero is on its way out: a second hit in that frame changes nothing.
        if (Health <= 0) return;
        Health -= damage;
        transform.Find("ProgressBar_Army").GetComponent<ProgressBar>().GetDamaged(damage);
        if (Health <= 0)
        {
            // The wreck effect is loaded from Effects/TankDestroied in Resources.
            Instantiate( Resources.Load("Effects/TankDestroied", typeof(Transform)), transform.position, transform.rotation);
            DecreaseArmyCount();
            Destroy(gameObject);
        }
    }
    void DecreaseArmyCount()
    {
        // Only Player-tagged units are reported to ArmyManager, by object name.
        if (transform.tag == "Player")
        {
            ArmyManager.instance.DestroyedFighter(transform.name);
        }
    }
    /// <summary>
    /// Per-plane weapon settings edited in the Inspector; fringPointer is overwritten in Start when
    /// both pointers are set.
    /// </summary>
    [System.Serializable]
    public struct weapons
    {
        public string weaponName;
        public Transform fringPointer;
        public float firingRate;
        public float firingPower;
        public int damage;
        public float damageRange;
        public Transform ShootEffect;
    }
}
