/*
 * Shrinks the X scale of a child named ValueBar in proportion to remaining health. StartHealt sets
 * current and full health together, GetDamaged rescales the bar after each hit, and Reset restores
 * full health and the bar's original scale and position.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    Transform ValueBar;
    float StartScaleX;
    float StartPostionX;
    public int Health = 100;
    int _health;
    void Start()
    {
        ValueBar = transform.Find("ValueBar");
        StartScaleX = ValueBar.localScale.x;
        StartPostionX = ValueBar.localPosition.x;
        _health = Health;
    }
    public void StartHealt( int value )
    {
        Health = value;
        _health = value;
    }
    public void GetDamaged( int damage)
    {
        Health -= damage;
        if (Health > 0)
        {
            // Integer math truncates the percentage: 1 health of 3 gives 33, so the bar is 0.33 of
            // its start width.
            float percent = Health * 100 / _health;
            float scale = StartScaleX / 100 * percent;
            ValueBar.localScale = new Vector3(scale, ValueBar.localScale.y, ValueBar.localScale.z);
        }
        else
        {
            ValueBar.localScale = new Vector3(0, ValueBar.localScale.y, ValueBar.localScale.z);
        }
    }
    public void Reset()
    {
        Health = _health;
        ValueBar.localScale = new Vector3(StartScaleX, ValueBar.localScale.y, ValueBar.localScale.z);
        ValueBar.localPosition = new Vector3(StartPostionX, ValueBar.localPosition.y, ValueBar.localPosition.z);
    }
}
