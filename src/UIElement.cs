using UnityEngine;

/// <summary>
/// Base UI widget. Init runs when the element wakes; the element registers with the UIManager when it
/// starts. Contains tests the ray against the collider's bounds (none while it is disabled), else against the rectangle of the
/// mesh in the element's plane.
/// </summary>
public class UIElement : AObject, UIEvent {
	
	public Vector3 localPosition {
		get { return goTransform.localPosition; }
		set { goTransform.localPosition = value; }
	}
	
	public Vector3 scale {
		get { return goTransform.localScale; }
		set { goTransform.localScale = value; }
	}
	
	void Awake() {
		Init();
	}
	
	void Start() {
		if(UIManager.current != null) UIManager.current.RegisterElement(this);
	}
	
	void OnDestroy() {
		if(UIManager.current != null) UIManager.current.UnregisterElement(this);
	}
	
	public virtual void Init() {
	}
	
	public virtual bool Contains(Ray ray) {
		if(collider != null) return collider.enabled && collider.bounds.IntersectRay(ray);
		
		MeshFilter filter = GetComponent<MeshFilter>();
		Vector3 point;
		if(filter == null || filter.sharedMesh == null || !RayToLocal(ray, out point)) return false;
		
		Vector3[] verts = filter.sharedMesh.vertices;
		if(verts.Length == 0) return false;
		Vector3 min = verts[0];
		Vector3 max = verts[0];
		foreach(Vector3 v in verts) {
			if(v.x < min.x) min.x = v.x;
			if(v.y < min.y) min.y = v.y;
			if(v.x > max.x) max.x = v.x;
			if(v.y > max.y) max.y = v.y;
		}
		return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
	}
	
	/// <summary>
	/// Returns true when the element takes the touch; a plain element lets it through.
	/// </summary>
	public virtual bool SetEvent(TouchPhase touchPhase, Ray ray) {
		return false;
	}
	
	/// <summary>
	/// Nearer to the UI camera is higher: minus the distance along the camera's view in hundredths of a
	/// unit, times 100, plus the number of parents, so at the same distance a child is above its parent.
	/// </summary>
	public int GetDepth() {
		Vector3 point = UIManager.current != null ? UIManager.current.camera.transform.InverseTransformPoint(position) : position;
		int parents = 0;
		for(Transform t = goTransform.parent; t != null; t = t.parent) {
			parents++;
		}
		return -Mathf.RoundToInt(point.z*100f)*100 + parents;
	}
	
	/// <summary>
	/// Where the ray meets the element's plane, in local coordinates.
	/// </summary>
	protected bool RayToLocal(Ray ray, out Vector3 point) {
		point = Vector3.zero;
		Vector3 normal = goTransform.forward;
		float along = Vector3.Dot(ray.direction, normal);
		if(along == 0f) return false;
		float distance = Vector3.Dot(position - ray.origin, normal)/along;
		point = goTransform.InverseTransformPoint(ray.origin + ray.direction*distance);
		return distance >= 0f;
	}
}

namespace UILib {
}
