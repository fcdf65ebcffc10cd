/*
 * Floating text label that rises at upSpeed units per second, fades, then destroys itself. Init
 * sets the text and starts the timer, and it shifts the object 80 units along x or z if the text
 * starts beyond a screen edge. Update destroys the object on any frame where the timer is not
 * positive, so Init must run before the first Update.
 */
using UnityEngine;

/// <summary>
/// Bonus descr.
/// </summary>
public class BonusDescr : AObject {
	public TextMesh	textMesh;
	public float	lifeTime		= 5.5f;
	public float	upSpeed			= 20f; //per sec

	private Material material;
	private float	timer;

	void Start () {
		material = textMesh.gameObject.renderer.material;
		Color color = material.color;
		color.a = 0f;
		material.color = color;

		if (textMesh && textMesh.font != null) {
			Font font = Language.GetAsset(textMesh.font.name) as Font;
			if (font != null) {
			}
		}
	}

	void Update () {
		if (timer > 0) {
			float dT = Time.deltaTime;
			timer-=dT;
			position+=Vector3.up*upSpeed*dT;
			Color color = material.color;
			// Alpha ramps from 0 to 0.8 over the first half second, then falls linearly to 0.
			// Example: with lifeTime 5.5 and timer 2.5, the value is Lerp(0.8, 0, 0.5) = 0.4.
			if ((lifeTime-timer) <= 0.5f) {
				color.a = Mathf.Lerp(0f, 0.8f, (lifeTime-timer)/0.5f);
			} else {
				color.a = Mathf.Lerp(0.8f, 0f, 1-(timer)/(lifeTime-0.5f));
			}
			material.color = color;
		} else  {
			Destroy (gameObject);
		}
	}

	public void Init(string text) {
		if (textMesh != null) {
			textMesh.text = text;
			SetPosition();
		}
		timer = lifeTime;
	}

	void SetPosition() {
		Vector3 screenPoint  = Camera.main.WorldToScreenPoint(textMesh.transform.position);
		if (screenPoint.x < 1) {
			Vector3 p = transform.position;
			p.x +=80;
			transform.position = p;
		} else if (screenPoint.y < 1) {
			Vector3 p = transform.position;
			p.z +=80;
			transform.position = p;
		} else if (screenPoint.x > Screen.width) {
			Vector3 p = transform.position;
			p.x -=80;
			transform.position = p;
		} else if (screenPoint.y > Screen.height) {
			Vector3 p = transform.position;
			p.z -=80;
			transform.position = p;
		}
	}

}
