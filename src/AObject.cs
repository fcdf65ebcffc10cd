using UnityEngine;

/// <summary>
/// Base of the game objects: cached transform, world position, rotation and forward, and a show
/// flag that switches the renderers of the object and its children.
/// </summary>
public class AObject : MonoBehaviour {

	private Transform cachedTransform;
	
	// Cached on first use, because subclasses declare their own Awake.
	public Transform goTransform {
		get {
			return cachedTransform != null ? cachedTransform : cachedTransform = transform;
		}
	}
	
	public Vector3 position {
		get { return goTransform.position; }
		set { goTransform.position = value; }
	}
	
	public Quaternion rotation {
		get { return goTransform.rotation; }
		set { goTransform.rotation = value; }
	}
	
	public Vector3 forward {
		get { return goTransform.forward; }
	}
	
	private bool isShown = true;
	
	/// <summary>
	/// Reads the object's own renderer when it has one, else the last value set.
	/// </summary>
	public bool show {
		get {
			return renderer != null ? renderer.enabled : isShown;
		}
		set {
			isShown = value;
			foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
				r.enabled = value;
			}
		}
	}
}
