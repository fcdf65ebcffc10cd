/*
 * Maps a surface material to the damage, effects and sound a hit uses; GetByMaterialType picks one
 * of four Hit entries and falls back to Default for any other material.
 */
using UnityEngine;

[System.Serializable]
public class HitList
{
    public Hit Default;
    public Hit GreanMeat;
    public Hit Ground;
    public Hit Ship;

    public Hit GetByMaterialType(MaterialType.Type type)
    {
        Hit hit;
        switch (type)
        {
            case MaterialType.Type.Ship: 
                hit = Ship;
                break;
            case MaterialType.Type.Ground:
                hit = Ground;
                break;
            case MaterialType.Type.GreanMeat:
                hit = GreanMeat;
                break;
            default: 
                hit = Default;
                break;
        }
        // Hit is a class, so this writes Default's effect into the stored entry itself, and later
        // lookups find it already filled.
        if (hit.effect == null)
            hit.effect = Default.effect;

        return hit;
    }
}

[System.Serializable]
public class Hit
{
    public float damage;
    public GameObject effect;
    public SoundManager.Clip sound;
    public GameObject effectLow;
}
