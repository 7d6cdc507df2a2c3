/*
 * StartNoising saves a rest position and an end time; each Update then applies a fresh random x
 * and y offset within plus or minus NoiseStrength, and on the first frame past the end time it
 * restores the rest position.
 */
using UnityEngine;

/// <summary>
/// Shakes the camera by small random offsets for NoiseTime seconds, then puts it back.
/// </summary>
public class CameraNoise : MonoBehaviour
{
    public static CameraNoise instance;
    public float NoiseTime = 0.5f;
    public float NoiseStrength = 0.2f;
    Vector3 StartPosition;
    float NoiseEnd;
    bool Noising;
    void Awake()
    {
        instance = this;
    }

    public void StartNoising()
    {
        // Only the first call of a shake saves the rest position; a call during a shake just
        // pushes the end later.
        if (!Noising)
        {
            StartPosition = transform.localPosition;
        }
        Noising = true;
        NoiseEnd = Time.time + NoiseTime;
    }

    void Update()
    {
        if (Noising)
        {
            if (Time.time < NoiseEnd)
            {
                transform.localPosition = StartPosition + new Vector3(Random.Range(-NoiseStrength, NoiseStrength), Random.Range(-NoiseStrength, NoiseStrength), 0);
            }
            else
            {
                transform.localPosition = StartPosition;
                Noising = false;
            }
        }
    }
}
