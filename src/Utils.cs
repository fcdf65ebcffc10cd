/*
 * Static helpers for proximity tests and for choosing between high- and low-detail prefabs when
 * spawning effects.
 */
using UnityEngine;

public class Utils
{
    public static bool IsDistanceLow(Vector3 point0, Vector3 point1, float distance)
    {
        float sqrMagnitude = (point0 - point1).sqrMagnitude;
        // Compares squared lengths to avoid a square root. Points 3 and 4 apart on two axes are 5
        // apart, squared 25; that is low for distance 6 (36) but not for distance 5 (25).
        return sqrMagnitude < distance * distance;
    }

    public static bool IsInRange(Vector2 point0, Vector2 point1, float offset)
    {
        // Tests an open square rather than a circle: each axis must differ by strictly less than
        // offset.
        return point1.x > point0.x - offset && point1.x < point0.x + offset && point1.y > point0.y - offset &&
               point1.y < point0.y + offset;

    }

    public static bool IsCloseTo(float f1, float f2, float offset)
    {
        return f1 > f2 - offset && f1 < f2 + offset;
    }

    public static GameObject NewInstantiate(GameObject High, GameObject Low, Vector3 pos, Quaternion quat)
    {
        // On slow iPhones only the low prefab is used. Otherwise, when Game.fps is below 1/30, the
        // high prefab is preferred with low as the fallback; in every other case only low is used.
        // The result is null when the chosen prefab is missing.
        if (IsSlowDevice() && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Low != null)
                return (GameObject)GameObject.Instantiate(Low, pos, quat);
            else
                return null;
        }
        else if (Game.fps < (1f / 30f))
        {
            if (High != null)
                return (GameObject)GameObject.Instantiate(High, pos, quat);
            else if (Low != null)
                return (GameObject)GameObject.Instantiate(Low, pos, quat);
        }
        else
        {
            if (Low != null)
                return (GameObject)GameObject.Instantiate(Low, pos, quat);
        }

        return null;

    }

    public static bool IsFastDevice()
    {
        bool newdevice = true;

        return newdevice;
    }

    public static bool IsSlowDevice() { bool newdevice = false; return newdevice; }

    public static bool IsPhoneAspectRatio()
    {
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            return false;

        return false;
    }
}
