/*
 * Tracks a gate's health and ends the level when that health reaches zero. A Player-tagged gate
 * loses the level and an Enemy-tagged gate wins it. Health grows with the level number on each
 * restart, and each hit is mirrored on the child "ProgressBar".
 */
using UnityEngine;

public class Destroy_Gate : MonoBehaviour
{

    public Transform Effect;
    int _health;
    public int Health = 100;

    void Start()
    {
        // Keeps the inspector value, so every restart adds to the base health instead of to a
        // value that was already scaled.
        _health = Health;
    }

    public void RestartLevel()
    {
        if (transform.tag == "Enemy")
        {
            // Base 100 at level 3 gives 130.
            Health = _health + GPManager.LevelNum*10;
        }
        else
        {
            Health = _health + GPManager.LevelNum *10;
        }

        transform.Find("ProgressBar").GetComponent<ProgressBar>().StartHealt(Health);
        transform.Find("ProgressBar").GetComponent<ProgressBar>().Reset();
    }

    void Damage(int damage)
    {
        // Hits after health reaches zero are ignored, so the end-of-level calls run once.
        if (Health > 0)
        {
            Health -= damage;
            transform.Find("ProgressBar").GetComponent<ProgressBar>().GetDamaged(damage);
            if (Health <= 0)
            {
                if (Effect != null)
                {
                    Instantiate(Effect, transform.position, Quaternion.identity);
                }

                if (transform.tag == "Player")
                {
                    GPManager.LevelLost = true;
                    GPManager.instance.Level_Lost();
                }
                else if (transform.tag == "Enemy")
                {
                    GPManager.LevelCompleted = true;
                    GPManager.instance.Level_Completed();
                }
            }
        }
    }

}
