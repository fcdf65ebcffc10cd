/*
 * Follows a ship from above at a fixed pitch. Awake lifts the camera to maxHeight and stores its
 * rotation. Once InitTarget supplies a ship, each Update calls FollowFor, which computes a goal
 * position and passes it through CameraArea when one is set. Update then eases position and
 * rotation toward that goal.
 */
using UnityEngine;

public class PlayerCamera : AObject {

    private const float MOVETO_PAUSE_TIME = 0.1f;

    public CameraArea area;
	public float followSpeed = 30f;

    public float maxHeight = 180;
    public float minHeight = 120;

    public float verticalOffset = 0.8f;

    bool checkArea;

    Vector3 gamePosition;
    Quaternion gameRotation;
    public Vector3 LookPoint
    {
        get
        {
            // The ground point on the view axis, found by stepping forward on z by height times
            // tan(90° − pitch).
            return new Vector3(position.x,
                            0,
                            position.z + position.y*Mathf.Tan(Mathf.Deg2Rad*(90 - rotation.eulerAngles.x)));
        }
    }

    public float CameraRatio { get { return camera.aspect; } }

    Ship targetShip;

    void Awake()
    {
        gamePosition = new Vector3 (position.x, maxHeight, position.z);
		position = gamePosition;

		gameRotation = rotation;

        checkArea = true;
		
    }

    bool toPause;
    void Update()
    {
        if (targetShip != null && !toPause)
        {
            FollowFor(targetShip.position, targetShip.forward, targetShip.move.SpeedFloat);

            float dt = Time.deltaTime;

            if (dt != 0)
            {
                // Using deltaTime as the Lerp factor closes about that fraction of the gap each
                // frame; a zero delta skips easing.
                position = Vector3.Lerp(position, gamePosition, 1f * dt);
                rotation = Quaternion.Lerp(rotation, gameRotation, 1f * dt);
            }
        }
    }

    public void FollowFor(Vector3 point, Vector3 dir, float speedFloat)
    {
        // The camera leads along the ship's heading. For example, fov 60, height 180 and offset
        // 0.8 give 0.577 × 180 × 0.8 ≈ 83 units.
        Vector3 result = point + dir * Mathf.Tan(Mathf.Deg2Rad * (camera.fov / 2f)) * gamePosition.y * verticalOffset;

        // Pulls back on z only, so the view centre falls near the point for a camera facing +z.
        result.z -= gamePosition.y * Mathf.Tan(Mathf.Deg2Rad * (90 - gameRotation.eulerAngles.x));

        // Height is fixed to the midpoint, 150 with the default heights.
        result.y = minHeight + (maxHeight - minHeight) / 2f;

        if (area != null && checkArea)
        {
            result = area.Check(this, result, point);
        }

        gamePosition = result;
    }

    public void InitTarget(Ship ship)
    {
        targetShip = ship;
    }
}
