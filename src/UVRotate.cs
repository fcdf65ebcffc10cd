using UnityEngine;

/// <summary>
/// Bar fill by texture offset: progress 0..1 shifts the main texture by half its width per full
/// bar, so a texture drawn full on its left half and empty on its right half shows the fraction.
/// </summary>
public class UVRotate : MonoBehaviour
{
	private float fill = 1f;

	public float progress
	{
		get { return fill; }
		set
		{
			this.fill = value;
			this.renderer.material.SetTextureOffset("_MainTex", new Vector2((1f - value) * 0.5f, 0f));
		}
	}
}
