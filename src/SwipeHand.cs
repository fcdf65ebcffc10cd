/*
 * Plays a looping tutorial gesture: Activate shows the guide, hand, cannon and highlight renderers
 * and builds a path of pointCount points from the hero ship toward targetPosition. Update steers
 * the object along those points at constant speed while cycling highlight textures; after the last
 * point End hides everything and Activate is invoked again one second later, so the sweep repeats.
 */
using UnityEngine;

public class SwipeHand : MonoBehaviour
{
	public GameObject guideTexture;
    public GameObject handTexture;
    public GameObject cannonTexture;

    //Save
    public GameObject highlightObject;
    public Texture[] highlightImages;
    int index;
    float timeToChange = 0.1f;
    float timer;

	private const int pointCount = 5;
	
	private bool bActivated;
	private float interpolationValue = 1.0f;
	
	public Vector3 targetPosition;
	
	int nextPointIndex;
	Vector3[] pointList;
	
	Vector3 currentVelocity;
	
	Vector3 localOffset;
	
	float interpolation;

    public bool Active
    {
        get { return bActivated; }
    }
	
	void Start()
	{
		guideTexture.renderer.enabled = false;
		handTexture.renderer.enabled = false;
		cannonTexture.renderer.enabled = false;

        highlightObject.renderer.enabled = false;

		pointList = new Vector3[pointCount];
		
		// The starting local position is reused as the offset from the ship and as the fixed
		// height while moving.
		localOffset = transform.localPosition;
	}
	
	void Update()
	{
		if (bActivated)
		{
            // Update Save highlight
            timer += Time.deltaTime;
            if (timer >= timeToChange)
            {
                ChangeHighlight();
                timer = 0;
            }

			Vector3 moveDir = pointList[nextPointIndex] - transform.position;
			moveDir.y = 0;
			// Only horizontal distance counts, and a point within 10 units counts as reached.
			if (moveDir.sqrMagnitude < 10 * 10)
			{
				++nextPointIndex;
				if (nextPointIndex >= pointList.Length)
				{
					End();
					// Activate is named as a string here, so renaming it breaks the repeat.
					Invoke("Activate", 1.0f);
					return;
				}
			}
			
			// Blending the old direction with twice the new one turns the hand gradually;
			// renormalising fixes its speed at 40 units per second.
			currentVelocity += moveDir.normalized * 2;
			currentVelocity.Normalize();
			currentVelocity *= 40;

			Vector3 finalPos = transform.position + currentVelocity * Time.deltaTime;
			finalPos.y = localOffset.y;
			transform.position = finalPos;
		}
	}
	
	private void ChangeHighlight()
    {
        ++index;

        if (index >= highlightImages.Length)
        {
            index = 0;
        }

        highlightObject.renderer.material.mainTexture = highlightImages[index];
    }
	
	public void Activate()
	{
		guideTexture.renderer.enabled = true;
		handTexture.renderer.enabled = true;
		cannonTexture.renderer.enabled = true;
        highlightObject.renderer.enabled = true;

		bActivated = true;

		// Index 0 is the start point, so steering begins toward point 1.
		nextPointIndex = 1;

		// Without a hero ship the old points are swept again from where the hand is; it is not
		// repositioned.
		if (Scenario.current.heroShip != null)
		{
			pointList[0] = Scenario.current.heroShip.transform.position;
			
			transform.position = pointList[0] + localOffset;
			
			Vector3 forward = (targetPosition - pointList[0]).normalized;
			Vector3 right = Vector3.Cross(forward, Vector3.up);
			
			currentVelocity = forward;
			
			for (int i = 1; i < pointCount; ++i)
			{
				// Point i lies 60 times i units ahead, shifted up to 40 units sideways: point 2
				// sits 120 units ahead.
				pointList[i] = pointList[0] + forward * 60 * i + right * UnityEngine.Random.Range(-40.0f, 40.0f);
			}
		}
	}
	
	public void End()
	{
		interpolation = 0;
		
		bActivated = false;
			
		guideTexture.renderer.enabled = false;
		handTexture.renderer.enabled = false;
		cannonTexture.renderer.enabled = false;
        highlightObject.renderer.enabled = false;
	}
}
