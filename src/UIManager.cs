using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Touch dispatcher on the UI camera. Each frame it turns the touches, or else the left mouse button,
/// into WrappedTouch records and rays from this camera. A touch that begins goes to the shown elements
/// that contain it, highest depth first, until one takes it; its later phases go to that element.
/// </summary>
public class UIManager : MonoBehaviour {
	
	public static UIManager current;
	
	private List<UIElement> elements = new List<UIElement>();
	private Dictionary<int, UIElement> owners = new Dictionary<int, UIElement>();
	private List<WrappedTouch> touches = new List<WrappedTouch>();
	private Vector2 lastMousePosition;
	
	void Awake() {
		current = this;
	}
	
	public void RegisterElement(UIElement element) {
		if(element != null && !elements.Contains(element)) elements.Add(element);
	}
	
	public void UnregisterElement(UIElement element) {
		elements.Remove(element);
	}
	
	void Update() {
		ReadTouches();
		foreach(WrappedTouch touch in touches) {
			Ray ray = camera.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
			UIElement owner;
			if(touch.phase == TouchPhase.Began) {
				// Later registered first, so at equal depth the later element wins.
				List<UIElement> hits = new List<UIElement>();
				for(int i = elements.Count - 1; i >= 0; i--) {
					UIElement element = elements[i];
					if(element != null && element.enabled && element.gameObject.activeInHierarchy && element.show && element.Contains(ray)) {
						hits.Add(element);
					}
				}
				foreach(UIElement element in hits.OrderByDescending(e => e.GetDepth())) {
					if(element.SetEvent(touch.phase, ray)) {
						owners[touch.fingerId] = element;
						break;
					}
				}
			}
			else if(owners.TryGetValue(touch.fingerId, out owner)) {
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) owners.Remove(touch.fingerId);
				if(owner != null) owner.SetEvent(touch.phase, ray);
			}
		}
	}
	
	private void ReadTouches() {
		touches.Clear();
		if(Input.touchCount > 0) {
			foreach(Touch touch in Input.touches) {
				WrappedTouch wrapped = new WrappedTouch();
				wrapped.fingerId = touch.fingerId;
				wrapped.phase = touch.phase;
				wrapped.position = touch.position;
				touches.Add(wrapped);
			}
			return;
		}
		
		WrappedTouch mouse = new WrappedTouch();
		mouse.position = Input.mousePosition;
		if(Input.GetMouseButtonDown(0)) {
			mouse.phase = TouchPhase.Began;
		}
		else if(Input.GetMouseButton(0)) {
			mouse.phase = mouse.position == lastMousePosition ? TouchPhase.Stationary : TouchPhase.Moved;
		}
		else if(Input.GetMouseButtonUp(0)) {
			mouse.phase = TouchPhase.Ended;
		}
		else {
			return;
		}
		lastMousePosition = mouse.position;
		touches.Add(mouse);
	}
}
