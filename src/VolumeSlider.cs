/*
 * Works as a volume slider built from a filled sprite. Pressing records the touch position and
 * dragging adds up the deltas. Each position becomes a fill fraction that is drawn, saved to the
 * sound or music option and printed in the label.
 */
using UnityEngine;

public class VolumeSlider : MonoBehaviour {

	public enum VolumeType{Sound, Music};
	
	public UISprite filler;
	public VolumeType volumeType = VolumeType.Sound;
	
	public UILabel label;
	public UIRoot root;
	/// <summary>
	/// {0:0} rounds to a whole percent, so 0.756 shows as "Volume 76%".
	/// </summary>
	public string format = "Volume {0:0}%";
	
	private Vector2 currentPos = Vector2.zero;
	
	private void OnEnable()
	{
        if (root == null) root = NGUITools.FindInParents<UIRoot>(gameObject);
        if(volumeType == VolumeType.Sound) UpdateVolume(Options.sound);
		else if(volumeType == VolumeType.Music) UpdateVolume(Options.music);
	}
	
	private void OnPress(bool isDown)
	{
		if(isDown)
		{
			currentPos = UICamera.currentTouch.pos;
			// Applies the press point at once, without waiting for a drag.
			OnDrag(Vector2.zero);
		}
	}
	
	private void OnDrag(Vector2 deltaDrag)
	{
		currentPos += deltaDrag;
		if(filler == null) return;
        // Converts between screen pixels and the UI's reference width of 768.
        float scale = 768f / (float)Screen.width;
        Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(filler.cachedTransform.position * scale);
        // Moves the reference point left by half the filler's scaled width, so the fill is
        // measured from the filler's left edge.
        pos -= Vector3.right * 0.5f * (filler.relativeSize.x * filler.cachedTransform.localScale.x);
        float fillAmount = Mathf.Clamp01(Mathf.Abs((pos.x - currentPos.x) / (filler.relativeSize.x * filler.cachedTransform.localScale.x)) * scale);
		// A touch left of that edge gives zero volume, and Clamp01 caps the right side at full.
		if(currentPos.x<pos.x) fillAmount = 0;
		
		UpdateVolume(fillAmount);
	}
	
	private void UpdateVolume(float fillAmount)
	{
		filler.fillAmount =fillAmount;
				
		if(volumeType == VolumeType.Sound) Options.SetSound(fillAmount);
		else if(volumeType == VolumeType.Music) Options.SetMusic(fillAmount);

		if(label!=null) label.text = string.Format(format, fillAmount*100f);
	}
		 
}
