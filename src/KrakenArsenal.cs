/*
 * Adds a readiness gate, set by Kraken on surfacing and diving, and a second weapon list, the
 * hands, fired by Kick. Each fire method fires every ready weapon at strength 1.0 but raises its
 * event only once, for the first weapon fired.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KrakenArsenal : Arsenal
{

    public List<Weapon> hands;

    public bool ready;

    public event Action<Weapon> onKick;

    public void TargetFire()
    {
        if (!this.ready) return;

        bool firstFire = false;

        foreach (Weapon weapon in this.weapons)
        {
            if (!weapon.isReady)
                continue;

            weapon.Fire(1.0f);

            if (!firstFire)
                this.OnFire(weapon);

            firstFire = true;
        }
    }

    public void Kick()
    {
        if (!this.ready) return;

        bool firstFire = false;

        foreach (Weapon weapon in this.hands)
        {
            // Empty slots in hands are skipped.
            if (weapon == null)
                continue;

            if (!weapon.isReady)
                continue;

            weapon.Fire(1.0f);

            if (!firstFire)
                this.OnKick(weapon);

            firstFire = true;
        }
    } 

    protected void OnKick(Weapon weapon)
    {
        if (this.onKick != null)
            this.onKick(weapon);
    }
}
