/*
 * Keeps a boost value that other scripts set through the static Instance, assigned in Awake, and
 * each frame clamps it to 0 to 1 before copying it into this object's UISlider.
 */
using UnityEngine;
using UILib;

public class BoostSlider : MonoBehaviour {
	
	private UISlider slider;
	static private BoostSlider instance;
	static public BoostSlider Instance { get { return instance; } }
	
	public float SliderValue{ get { return sliderValue; } set{sliderValue = value; } }
	float sliderValue = 0.0f;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		slider = GetComponent<UISlider>();
		
		if(slider == null) {
			Debug.LogWarning(name + " cannot find UISLider component");
		}
	}
	
	void Update () {
		sliderValue = Mathf.Clamp(sliderValue, 0f, 1f);

		if(slider != null) {
			slider.sliderValue = sliderValue;
		}
	}
}
