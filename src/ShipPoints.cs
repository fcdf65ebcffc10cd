/*
 * Positions UI markers for ships. OnShipSpawn moves a marker under this object and hides it.
 * OnShipPointUpdated then shows the marker at the screen edge whenever the ship's world position
 * is outside the main camera's view.
 */
using UnityEngine;

public class ShipPoints : AObject
{
	public PlayerCamera		playerCamera;
	public float			shipPointOffset = 0.05f;

    public void OnShipPointUpdated(UILayer shipPoint, Vector3 pos)
	{
		gameObject.active = true;

        if(gameObject.active)
        {
            // Markers only show for ships outside the view.
            if (PointIsOffScreen(pos))
		    {
                shipPoint.show = true;
                Vector2 objPosition = GetPointPosition(pos - playerCamera.LookPoint);
                shipPoint.localPosition = new Vector3(objPosition.x, objPosition.y, shipPoint.localPosition.z);
            }
            else
            {
                shipPoint.show = false;
            }
        }   
	}
    
    public UILayer OnShipSpawn(UILayer ShipPoint)
	{
        UILayer returnValue = null;

		if(ShipPoint != null)
		{
            returnValue = ShipPoint;

            if(returnValue.gameObject != null && returnValue.gameObject.transform.parent != null)
            {
                returnValue.gameObject.transform.parent = this.goTransform;

                Transform trans = returnValue.gameObject.transform;
                // Parks the marker at y -100 with a random depth within ±0.1, which gives stacked
                // markers slightly different depths.
                trans.localPosition = new Vector3(0f, -100f, Random.Range(-0.1f, 0.1f));
                trans.rotation = this.rotation;

                returnValue.show = false;
            }
        }

		return returnValue;
	}
  
	public void OnShipDestroy(UILayer shipPoint)
	{
		if(shipPoint != null)
		{
        }
	}

	private bool PointIsOffScreen(Vector3 worldPos)
	{
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPos);
		// Points behind or very close to the camera get a screen z below 1, so they also count as
		// off screen.
		return screenPoint.x < 1 || screenPoint.y < 1 || screenPoint.z < 1 || screenPoint.x > Screen.width  || screenPoint.y > Screen.height;
	}

	private Vector2 GetPointPosition(Vector3 dir)
	{
		Vector2 posV2 = new Vector2(dir.x, dir.z);
		posV2 = posV2.normalized;

		float posX = Mathf.Abs(posV2.x);
		float posY = Mathf.Abs(posV2.y);
		// Clamps the direction to a box with half width CameraRatio and half height 1. With
		// CameraRatio 1.5, direction (3, 1) becomes (1.5, 0.5) and (1, 1) becomes (1, 1); each is
		// then pulled inward by shipPointOffset, for example to (1.45, 0.45).
		float ratio = posX / posY;

		if(ratio > playerCamera.CameraRatio)
		{
			posX = 1f * playerCamera.CameraRatio;
			posY = posX / ratio;
		}
		else
		{
			posY = 1f;
			posX = posY * ratio;
		}
 
       posV2.x = Mathf.Sign(posV2.x) * (posX - this.shipPointOffset);
       posV2.y = Mathf.Sign(posV2.y) * (posY - this.shipPointOffset);
       
       return posV2;
	}
}
