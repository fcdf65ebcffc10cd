/*
 * Turns feature calls into events. Each public method raises its matching event, passing a speed
 * factor where one applies, and nothing happens when no handler is attached.
 */
using System;
using UnityEngine;

public class ShipFeatures : MonoBehaviour
{
    /// <summary>
    /// Boost is the factor passed to onBoost, and slow is the one passed to onSlow.
    /// </summary>
    public float boost = 1.5f;
    public float slow = 0.5f;

    //Events
    public event Action<float> onFreeze;
    public event Action<float> onSlow;
    public event Action<float> onBoost;
    public event Action onInvert;
    public event Action onSpecialWeapon;
    //Methods
    public void Freeze()
    {
        OnFreeze();
    }
    public void Slow()
    {
        OnSlow();
    }
    public void Boost()
    {
        OnBoost();
    }
    public void Invert()
    {
        OnInvert();
    }
    public void AddSpecialWeapon()
    {
        OnAddSpecialWeapon();
    }
    //Events methods
    private void OnFreeze()
    {
        if (onFreeze != null)
        {
            // Freeze passes a factor of 0, while slow passes 0.5 and boost 1.5 by default.
            onFreeze(0f);
        }
    }
    private void OnSlow()
    {
        if (onSlow != null)
        {
            onSlow(slow);
        }
    }
    private void OnBoost()
    {
        if (onBoost != null)
        {
            onBoost(boost);
        }
    }
    private void OnInvert()
    {
        if (onInvert != null)
        {
            onInvert();
        }
    }
    private void OnAddSpecialWeapon()
    {
        if (onSpecialWeapon != null)
        {
            onSpecialWeapon();
        }
    }
}
