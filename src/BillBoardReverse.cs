/*
 * Matches the main camera's rotation each frame, unlike BillBoard's reversed forward.
 */
using UnityEngine;

public class BillBoardReverse : BillBoard
{
	void Update()
	{
		if(lookAt != null)
			goTransform.rotation = lookAt.rotation;
	}
}
