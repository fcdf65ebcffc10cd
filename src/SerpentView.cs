/*
 * A behaviour whose empty Start and Update hooks add no logic.
 */
using UnityEngine;

public class SerpentView : MonoBehaviour
{
	void Start () {
	
	}
	
	
	void Update () {
	
	}	
	
}
