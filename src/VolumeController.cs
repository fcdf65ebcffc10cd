/*
 * Binds a slider and a label to either the music or the sound option. OnEnable copies the stored
 * volume into the slider and text, and OnVolumeChange stores each new slider value and relabels.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {

	public VolumeType volumeType;
	public UILabel textLabel;
	public UISlider slider;
	
	public VolumeController()
	{
	}
	
    public void OnEnable()
    {
        if(volumeType == VolumeType.Music)
		{
			slider.sliderValue = Options.music;
			// The percentage is truncated, so 0.756 shows as "Music 75%".
			textLabel.text = "Music "+(int)(Options.music*100f)+"%";
		}
		else if(volumeType == VolumeType.Sound)
		{
			slider.sliderValue = Options.sound;
			textLabel.text = "Sound "+(int)(Options.sound*100f)+"%";
		}
    }
    public void OnVolumeChange(float value)
    {
		if(volumeType == VolumeType.Music)
		{
			Options.SetMusic(value);
			textLabel.text = "Music "+(int)(value*100f)+"%";
		}
		else if(volumeType == VolumeType.Sound)
		{
			Options.SetSound(value);
			textLabel.text = "Sound "+(int)(value*100f)+"%";
		}
    }
}
