/*
 * Kraken hit test: the override ignores the given radius and checks the point against a fixed
 * krakenHitRadius around the kraken, flattened to the kraken's height; the two-argument overload
 * keeps the point's height and uses the caller's distance.
 */
using UnityEngine;

public class KrakenTarget : ShipTarget {
    float krakenHitRadius = 25f;

    protected override bool TargetCollider(Vector3 point, float radius) {
        return Contains(point);
    }

    public bool Contains(Vector3 point) {
        point.y = transform.position.y;
        return Utils.IsDistanceLow(point, transform.position, krakenHitRadius);
    }

    public bool Contains(Vector3 point, float distance) {
        return Utils.IsDistanceLow(point, transform.position, distance);
    }
}
