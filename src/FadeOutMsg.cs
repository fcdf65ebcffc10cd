/*
 * Shows a text for lifeTime seconds, fading the renderer material's alpha in over the first half
 * second and out over the rest, then clears show; Awake starts it hidden with empty text.
 */
using UnityEngine;
using UILib;
using SimpleJSON;

[RequireComponent(typeof(UITextView))]
public class FadeOutMsg : AObject {
	public float lifeTime = 1.5f;

	private Material material;
	private UITextView textView;

	private float timer = 0f;
	
	void Awake() {
		textView = GetComponent<UITextView>();
			
		material = gameObject.renderer.material;
		
		Hide();
	}
	
	void Update() {
		timer -= Time.deltaTime;

		if(timer > 0f) {
			Color clr = material.color;

			// With lifeTime 1.5, timer 1.2 gives alpha 0.3 / 0.5 = 0.6, and timer 0.5 takes the
			// fade-out branch with 1 - 0.5 / 1.0, giving alpha 0.5.
			if(lifeTime - timer <= 0.5f) {
				clr.a = Mathf.Lerp(0f, 1f, (lifeTime - timer) / 0.5f);
			}
			else {
				clr.a = Mathf.Lerp(1f, 0f, 1f - (timer / (lifeTime - 0.5f)));
			}
			
			material.color = clr;
		}
		else if(show) {
			show = false;
		}
	}

	public void Show() {
		timer = lifeTime;
		show = true;
	}

	public void Show(string text) {
		show = true;
		
		textView.text = text;

		timer = lifeTime;
	}

	public void Hide() {
		Color clr = material.color;
		clr.a = 0f;
		
		material.color = clr;
		textView.text = string.Empty;
		
		show = false;
	}
}
