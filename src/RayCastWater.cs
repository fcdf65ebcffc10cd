using UnityEngine;

public class RayCastWater : MonoBehaviour {
    private Camera mainCamera;

    public GameObject obj;
    public GameObject water;
    void Start()
    {
        mainCamera = Camera.main;
    }

    void Update()
    {
        // Clicks are only read in the OSX editor, so this spawner does nothing in builds.
        if (Application.platform ==RuntimePlatform.OSXEditor)
            CheckMouse();

    }

    Vector3 PositionOnWater(Vector2 mouse)
    {
        Ray ray = mainCamera.ScreenPointToRay(new Vector3(mouse.x, mouse.y, 0));

        // Moves along the ray until its height drops by the camera origin's height, to the water
        // plane at y = 0.
        Vector3 position = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z) + ray.direction * (ray.origin.y / -ray.direction.y);

        // The spawn is always placed at height 10, whatever height the ray math gave.
        Instantiate(obj, new Vector3(position.x, 10, position.z), Quaternion.identity);

        // The return value is fixed at Vector3.one; the useful effect is the spawn above.
        return Vector3.one;
    }

    void CheckMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {

            PositionOnWater(Input.mousePosition);
        }
    }
}
