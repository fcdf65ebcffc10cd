using UnityEngine;

/// <summary>
/// Keeps an object facing the main camera.
/// </summary>
public class BillBoard : AObject
{
	protected Transform lookAt;

	public void Start()
	{
		// The camera is read only once; without a main camera when Start runs, the object never
		// turns.
		if (Camera.main != null)
			lookAt = Camera.main.transform;
		
	}

    //Update is called once per frame
	public void Update()
	{
		//Allows for Level design to have floating objects that always
		//face the camera
		if (lookAt != null)
			goTransform.rotation = Quaternion.LookRotation(-lookAt.forward);
		

	}	
}
