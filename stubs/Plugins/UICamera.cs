// Replacement for the NGUI UI plug-in: UICamera turns mouse and touches into OnPress, OnClick, OnDrag and OnHover messages.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put it on a Camera. The first UICamera found handles the input each frame: the nearest enabled collider
/// under the pointer, on a layer its camera draws (each UICamera's camera in turn), gets the messages.
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
	}

	/// <summary>The mouse or touch being handled, while its message is sent.</summary>
	public static MouseOrTouch currentTouch;

	/// <summary>The camera of the first UICamera.</summary>
	public static Camera mainCamera
	{
		get
		{
			UICamera c = (UICamera)FindObjectOfType(typeof(UICamera));
			return c != null ? c.camera : null;
		}
	}

	MouseOrTouch mouse = new MouseOrTouch();
	Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();

	void Update()
	{
		if (FindObjectOfType(typeof(UICamera)) != this) return;

		bool held = Input.GetMouseButton(0);
		GameObject hit = Process(mouse, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
		if (!held && hit != mouse.current)
		{
			Notify(mouse.current, "OnHover", false);
			Notify(hit, "OnHover", true);
			mouse.current = hit;
		}

		foreach (Touch t in Input.touches)
		{
			MouseOrTouch touch;
			if (!touches.TryGetValue(t.fingerId, out touch)) touches[t.fingerId] = touch = new MouseOrTouch { pos = t.position };
			bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			Process(touch, t.position, t.phase == TouchPhase.Began, ended);
			if (ended) touches.Remove(t.fingerId);
		}
	}

	GameObject Process(MouseOrTouch t, Vector2 pos, bool down, bool up)
	{
		t.delta = pos - t.pos;
		t.pos = pos;
		currentTouch = t;
		GameObject hit = Raycast(pos);
		if (down)
		{
			t.pressed = hit;
			Notify(hit, "OnPress", true);
		}
		else if (t.pressed != null && t.delta != Vector2.zero)
		{
			Notify(t.pressed, "OnDrag", t.delta);
		}
		if (up && t.pressed != null)
		{
			Notify(t.pressed, "OnPress", false);
			if (hit == t.pressed) t.pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			t.pressed = null;
		}
		currentTouch = null;
		return hit;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static GameObject Raycast(Vector2 pos)
	{
		RaycastHit hit;
		foreach (UICamera uic in FindObjectsOfType(typeof(UICamera)))
			if (Physics.Raycast(uic.camera.ScreenPointToRay(pos), out hit, float.MaxValue, uic.camera.cullingMask))
				return hit.collider.gameObject;
		return null;
	}
}
