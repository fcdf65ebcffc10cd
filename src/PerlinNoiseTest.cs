/*
 * Builds a 60 by 60 block terrain at startup: each column's height is Perlin noise scaled by 7 and
 * floored, and that many unit cubes are stacked there.
 */
using UnityEngine;

public class PerlinNoiseTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int levelSize = 60;
		for(int x=0; x<levelSize; ++x)
		{
			for(int z=0; z<levelSize; ++z)
			{
				float hScale = 0.08f;
				// Example: noise of 0.6 gives 4.2, which floors to four cubes at y 0 to 3.
				float height = Mathf.PerlinNoise(x * hScale, z * hScale) * 7;
				
				int iterations = Mathf.FloorToInt(height);
				for(int y=0; y<iterations; ++y)
				{
					GameObject c = GameObject.CreatePrimitive(PrimitiveType.Cube);
					c.transform.position = new Vector3(x,y,z);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
