/*
 * Two-member enum separating music from sound, numbered 0 and 1.
 */
using UnityEngine;

public enum VolumeType
{
    Music,
    Sound
};
