/*
 * Waits startTime seconds, then fades the material's colorName alpha in from zero or out from its
 * starting value over fadeTime.
 */
using UnityEngine;

public class MatOpFade : MonoBehaviour
{
	public bool fadeIn = false;
		
	public string colorName = "_TintColor";

	public float fadeTime = 1.0f;
	public float startTime = 10.0f;
		
	private float fadeTimer;

	private float maxAlpha;
	
	MeshRenderer meshRenderer;

	// Use this for initialization
	void Start ()
	{
		meshRenderer = GetComponent<MeshRenderer>();
		// The starting alpha is the fade's upper bound in both directions.
		maxAlpha = meshRenderer.material.GetColor(colorName).a;	
		fadeTimer = fadeTime;
	}
	
	void Update()
	{
		if (startTime < 0.0f)
		{
			if (fadeTimer >= 0.0f)
			{
				Color col = meshRenderer.material.GetColor (colorName);
				
				// Fraction of the fade done: fadeTime 1 and fadeTimer 0.25 give t 0.75.
				float t = (fadeTime - fadeTimer) / fadeTime;
				
				col.a = fadeIn ? Mathf.Lerp (0, maxAlpha, t) : Mathf.Lerp (maxAlpha, 0, t);
				
				meshRenderer.material.SetColor (colorName, col);
				
				fadeTimer -= Time.deltaTime;
			}
		} 
		else
		{
			startTime -= Time.deltaTime;
		}
	}
}
