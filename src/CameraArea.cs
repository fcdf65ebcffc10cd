/*
 * Clamps a proposed camera position so the camera's view stays inside a rectangle centred on this
 * object. Start builds the rectangle once from position and area, with area.x as the width on x
 * and area.y as the depth on z. PlayerCamera.FollowFor passes its target through Check.
 */
using UnityEngine;

public class CameraArea : AObject {
    private Rect rect;

    public Vector2 area = new Vector2(100, 100);
	
    void Start () {
        rect = new Rect(position.x - area.x / 2, position.z - area.y / 2, area.x, area.y);
	}

    public Vector3 Check(AObject cam, Vector3 point, Vector3 lookPoint)
    {
        Vector3 result = point;

        float pitch = 30f;

        // At height point.y, h and h2 are how far along z the far and near view edges land, using
        // a fixed 30° pitch. For example, fov 60 gives tan 60° and tan 0°, so h2 is 0.
        float h = point.y * Mathf.Tan(Mathf.Deg2Rad * (pitch + cam.camera.fov / 2f));
        float h2 = point.y * Mathf.Tan(Mathf.Deg2Rad * (pitch - cam.camera.fov / 2f));
        if (point.z + h > rect.y + rect.height)
        {
            result.z = rect.y + rect.height - h;
        }
        if (point.z + h2 < rect.y)
        {
            result.z = rect.y - h2;
        }

        float a = Mathf.Atan2(lookPoint.z - result.z, result.y);

        // l is the half-width of the view on x, scaled by aspect and widened by 1/cos of the angle
        // toward lookPoint, so x is kept l inside each side.
        float l = Mathf.Abs(result.y * Mathf.Tan(Mathf.Deg2Rad * cam.camera.fov / 2f * cam.camera.aspect * 0.5f) / Mathf.Cos(a));

        if (result.x + l > rect.x + rect.width)
        {
            result.x = rect.x + rect.width - l;
        }
        if (result.x - l < rect.x)
        {
            result.x = rect.x + l;
        }

        return result;

    }
}
