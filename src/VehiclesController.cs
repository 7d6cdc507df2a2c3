/*
 * Drives a ground unit forward and has it stop and fire at opposing units found ahead of or around
 * it. Each frame while the battle runs, CheckCarNear casts a ray FireDistance ahead: an opposing
 * hit becomes currentTarget, other non-Pathes hits halt the unit, and with nothing ahead a
 * RangeFireDistance sphere scan picks, tracks and drops targets. Shooting spawns a Bullets prefab
 * from Resources and cycles the visible Rockets, and the Damage message drains Health and the
 * ProgressBar child until the unit is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclesController : MonoBehaviour
{
    public bool Stop;
    public int Health = 10;
    public float FireDistance = 6;
    /// <summary>
    /// Radius for scanning, tracking and firing when nothing is directly ahead; zero or less turns
    /// that mode off, so the unit fights only what the ray finds.
    /// </summary>
    public float RangeFireDistance;
    public float enginePower = 10f;
    public Transform currentTarget;
    public AudioClip DestroyedSound;
    private float power;
    public weapons Weapon;
    float FiringTimer;
    /// <summary>
    /// Rocket models shown on the unit; each shot hides one, as HideRockets describes.
    /// </summary>
    public List<Transform> Rockets;
    void Start()
    {
        // Gives the ProgressBar_Army child the same starting Health, since Damage subtracts from
        // both.
        transform.Find("ProgressBar_Army").GetComponent<ProgressBar>().StartHealt(Health);
    }
   
    /// <summary>
    /// False while a target or obstacle holds the unit; Update moves it only when true.
    /// </summary>
    bool Drive = true;

    void Update()
    {
        if (!Stop && GPManager.StartBattle && !GPManager.LevelCompleted && !GPManager.LevelLost)
        {

            CheckCarNear();
            if (Drive)
            {
                if (power < enginePower)
                {
                    // Power climbs 0.1 per frame toward enginePower, so with the default 10 full
                    // speed comes after about 100 frames.
                    power = power + 0.1f;
                }
                transform.position += transform.forward * power * Time.deltaTime;
            }
        }

    }
    void CheckCarNear()
    {
        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        RaycastHit CarHit;
        // Only the first collider within FireDistance straight ahead is considered.
        if (Physics.Raycast(transform.position, fwd, out CarHit, FireDistance))
        {
            // && binds before ||: an Enemy seen by a non-Enemy unit, or a Player seen by a
            // non-Player unit.
            if (CarHit.collider.tag == "Enemy" && transform.tag != "Enemy" || CarHit.collider.tag == "Player" && transform.tag != "Player")
            {
                if (currentTarget == null )
                {

                    // Only Tank_6 and Tank_7 clones lock onto an Attack child, and only within 5
                    // units, targeting its parent; other units neither target it nor stop for it
                    // here.
                    if (CarHit.collider.transform.name == "Attack")
                    {
                          if (transform.name == "Tank_6(Clone)" || transform.name == "Tank_7(Clone)")
                            {
                                if (CarHit.distance < 5 )
                                {
                                    currentTarget = CarHit.collider.transform.parent;
                                    Drive = false;
                                    GetComponent<AudioSource>().Stop();
                                }

                            }
                       
                    }
                    // Any other opposing collider becomes the target, halting the unit and its
                    // engine sound.
                    if (CarHit.collider.transform.name != "Attack")
                    {
                        currentTarget = CarHit.collider.transform;
                        Drive = false;
                        GetComponent<AudioSource>().Stop();
                    }
                }
                else if (currentTarget != null )
                {
                    // With a target locked, a gate resets the turret to straight ahead; other
                    // targets aren't re-aimed in this branch, and Shooting fires along the
                    // pointer.
                    if (Weapon.weaponAix != null)
                    {
                        if (currentTarget.name == "Enemy_Gate" || currentTarget.name == "Player_Gate")
                        {
                            Weapon.weaponAix.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    Shooting();
                }
            }
            else if (CarHit.collider.tag != "Pathes")
            {
                // A friendly unit or anything not tagged Pathes ahead blocks the way, so the unit
                // waits; a Pathes hit leaves the state unchanged.
                Drive = false;
                GetComponent<AudioSource>().Stop();
            }
        }
        else if (RangeFireDistance > 0 )
        {
               if (currentTarget == null)
               { 
                // With no target, driving and engine sound resume while the sphere is scanned
                // every frame.
                Drive = true;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
                if (Weapon.weaponAix != null)
                {
                    Weapon.weaponAix.localEulerAngles = new Vector3(0, 0, 0);
                }
               // The loop doesn't stop at a match, so the last qualifying collider in the array
               // becomes the target.
               Collider[] hitColliders = Physics.OverlapSphere(transform.position, RangeFireDistance);
               foreach (var hitCollider in hitColliders) {
                   if( !hitCollider ) { continue; }
                if (hitCollider.tag == "Enemy" && transform.tag != "Enemy" || hitCollider.tag == "Player" && transform.tag != "Player")
                {
                    if (hitCollider.transform.name == "Attack")
                    {
                        if (transform.name == "Tank_6(Clone)" || transform.name == "Tank_7(Clone)")
                        {
                            currentTarget = hitCollider.transform.parent;
                            Drive = false;
                            GetComponent<AudioSource>().Stop();

                        }
                    }
                    // Plane_1 and Plane_2 clones are skipped, so the scan never picks those
                    // planes.
                    if (hitCollider.transform.name != "Attack" && hitCollider.transform.name != "Plane_1(Clone)" && hitCollider.transform.name != "Plane_2(Clone)")
                    {
                        currentTarget = hitCollider.transform;
                        Drive = false;
                        GetComponent<AudioSource>().Stop();
                    }
                }
               }
            }
            else if (currentTarget != null && (Vector3.Distance( transform.position , currentTarget.position ) > (RangeFireDistance) && currentTarget.name != "Enemy_Gate" && currentTarget.name != "Player_Gate"))
            {
                // A non-gate target beyond RangeFireDistance is dropped, for example at distance 9
                // with range 8, and the unit drives on; gates are kept at any distance.
                currentTarget = null;
                Drive = true;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
                Weapon.weaponAix.localEulerAngles = new Vector3(0, 0, 0);

            }
            else
            {
                 // The target is still held: a gate gets a straight turret, and anything else is
                 // tracked by rotating weaponAix.
                 if (currentTarget.name == "Enemy_Gate" || currentTarget.name == "Player_Gate")
                {
                    Weapon.weaponAix.localEulerAngles = new Vector3(0, 0, 0);
                }
                 else
                 {
                    RotateToTheTarget();
                 }
                // Precedence makes this read: within range, or the target is a gate, so gates are
                // fired at from any distance.
                if (currentTarget != null && ( Vector3.Distance(transform.position, currentTarget.position) < RangeFireDistance) || (currentTarget.name == "Enemy_Gate" || currentTarget.name == "Player_Gate") )
                {
                Shooting();
                }
            }
        }
        else
        {
            // Nothing ahead and no range mode: drive on; currentTarget stays set but isn't fired
            // at until the ray again hits an opposing unit.
            Drive = true;
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
            
        }
    }
    void RotateToTheTarget()
    {
        Weapon.weaponAix.LookAt(currentTarget.position);
        // Only the yaw is kept, so the turret turns horizontally without tilting.
        Weapon.weaponAix.localEulerAngles = new Vector3(0, Weapon.weaponAix.localEulerAngles.y, 0);
    }
    void Shooting()
    {
        // FiringTimer is the earliest next shot time; a firingRate of 1 fires at most once a
        // second.
        if (Time.time > FiringTimer)
        {
            // One rocket model is hidden per shot, before the bullet spawns.
            HideRockets();
            FiringTimer = Time.time + Weapon.firingRate;
            Transform BulletClon = Instantiate(Resources.Load("Weapons/" + Weapon.weaponName, typeof(Transform)), Weapon.fringPointer.position, Weapon.fringPointer.rotation) as Transform;
                // The force always follows the pointer's forward direction, not the line to the
                // target.
                BulletClon.GetComponent<Rigidbody>().AddForce(Weapon.fringPointer. forward * Weapon.firingPower);
            BulletClon.GetComponent<Bullets>().ShooteTag = transform.tag;
            // FollowTarget bullets home on non-gate targets and live 3 seconds; these values are
            // set before the bullet's Start reads DestroyedTime.
            if (Weapon.FollowTarget && currentTarget.name != "Enemy_Gate" && currentTarget.name != "Player_Gate")
            {
                BulletClon.GetComponent<Bullets>().Target = currentTarget;
                BulletClon.GetComponent<Bullets>().DestroyedTime = 3;
            }
            BulletClon.GetComponent<Bullets>().Damage = Weapon.damage;
            // With DamageRange 0, Bullets hit one collider; above zero they damage everything in
            // that radius except the shooter's side.
            BulletClon.GetComponent<Bullets>().DamageRange = Weapon.damageRange;
            if (Weapon.ShootEffect != null)
            {
                Instantiate(Weapon.ShootEffect, Weapon.fringPointer.position, Weapon.fringPointer.rotation);
            }
        }
    }
    /// <summary>
    /// Hides the first visible rocket on each call and shows them all again once none are left;
    /// with 3 rockets, shots 1 to 3 hide each in turn, and shot 4 shows all three and hides the
    /// first.
    /// </summary>
    void HideRockets()
    {
        if (Rockets.Count > 0)
        {
            bool AllHidden = true;
            for (int j = 0; j < Rockets.Count; j++)
            {
                if (Rockets[j].gameObject.activeSelf)
                {
                    AllHidden = false;
                }
            }
            if (AllHidden )
            {
                for (int j = 0; j < Rockets.Count; j++)
                {
                    Rockets[j].gameObject.SetActive(true);
                }
            }
            for (int j = 0; j < Rockets.Count; j++)
            {
                if (Rockets[j].gameObject.activeSelf)
                {
                    Rockets[j].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Invoked by name through SendMessage from Bullets and the Destroy_All scripts; a unit with 10
    /// health hit for 500 drops to -490 and dies.
    /// </summary>
    void Damage( int damage)
    {
        // A unit already at zero is on its way out: a second hit in that frame changes nothing.
        if (Health <= 0) return;
        Health -= damage;
        transform.Find("ProgressBar_Army").GetComponent<ProgressBar>().GetDamaged(damage);
        if (Health <= 0)
        {
            // The wreck effect comes from Effects/TankDestroied in Resources.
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
    /// Inspector weapon settings; weaponAix is the turret transform that RotateToTheTarget aims and
    /// gate targets reset.
    /// </summary>
    [System.Serializable]
    public struct weapons
    {
        public string weaponName;
        public bool FollowTarget;
        public Transform fringPointer;
        public Transform weaponAix;
        public float firingRate;
        public float firingPower;
        public int damage;
        public float damageRange;
        public Transform ShootEffect;
    }
}
