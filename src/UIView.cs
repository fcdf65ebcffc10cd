/*
 * Drives a four-vertex quad whose mesh Init gets from MeshBuilder.CreatePolygon, by reading and
 * rewriting the shared mesh's UVs and vertices. The uv and size properties convert between a Rect
 * or Vector2 and the quad's corners, and do nothing, or read as empty, when the mesh lacks exactly
 * four entries. While uvAnimation is set, Update scrolls every UV by animationVector per second.
 * SetOpacity writes an alpha into the renderer's material colour.
 */
using UnityEngine;

public class UIView : UIElement {

	public bool uvAnimation = false;
	
	public Vector2 animationVector;
	public bool swipeUV = false;
	
	private MeshRenderer uiMeshRenderer;
	
	public MeshRenderer meshRenderer {
		get {
			return uiMeshRenderer != null ? uiMeshRenderer : uiMeshRenderer = gameObject.GetComponent<MeshRenderer>();
		}
	}
	
	private MeshFilter uiMeshFilter;
	
	public MeshFilter meshFilter {
		get {
			return uiMeshFilter != null ? uiMeshFilter : uiMeshFilter = gameObject.GetComponent<MeshFilter>();
		}
	}
	
	public Rect uv {
		get {
			Vector2[] uvs = meshFilter.sharedMesh.uv;
			// Rect y counts from the top, so it is recovered by flipping the top-left corner's v.
			return uvs.Length == 4 ? new Rect(uvs[0].x, 1-uvs[1].y, uvs[2].x - uvs[0].x, uvs[2].y - uvs[0].y) : new Rect();		
		}
		set {
			if(meshFilter.sharedMesh.uv.Length == 4) {
				Vector2[] uvs = meshFilter.sharedMesh.uv;
				// Corners run bottom-left, top-left, top-right, bottom-right; e.g. Rect(0.25, 0.1,
				// 0.5, 0.2) puts the bottom v at 0.7 and the top v at 0.9.
				uvs[0].x = uvs[1].x = value.x;
				uvs[0].y = uvs[3].y = 1-(value.y+value.height);
				uvs[1].y = uvs[2].y = 1-(value.y);
				uvs[2].x = uvs[3].x = value.x+value.width;
				// Mesh.uv returns a copy, so the edited array must be assigned back.
				meshFilter.sharedMesh.uv = uvs;
			}
		}
	}
	
	public Vector2 size {
		get {
			Vector3[] verts = meshFilter.sharedMesh.vertices;
			return verts.Length == 4 ? new Vector2(verts[2].x - verts[0].x, verts[1].y - verts[0].y) : Vector2.zero;
		}
		set {
			if(size != value) {
				Vector3[] verts = meshFilter.sharedMesh.vertices;
				if(verts.Length == 4) {
					// Centres the quad on the local origin; size (2, 1) puts corners at x ±1 and y
					// ±0.5.
					verts[0].x = verts[1].x = -value.x/2f;
					verts[2].x = verts[3].x = value.x/2f;
					verts[0].y = verts[3].y = -value.y/2f;
					verts[1].y = verts[2].y = value.y/2f;
					meshFilter.sharedMesh.vertices = verts;
					if(meshFilter != null) meshFilter.sharedMesh.RecalculateBounds();
				}
			}
		}
	}
	
	public override void Init() {
		base.Init();
		MeshBuilder.CreatePolygon(this.gameObject);
	}
	
	void Update() {
		if(uvAnimation) {
			SetUVOffset(animationVector*Time.deltaTime);
		}
	}
	
	void SetUVOffset(Vector2 vector) {
		if(meshFilter.sharedMesh.uv.Length == 4) {
			Vector2[] uvs = meshFilter.sharedMesh.uv;
			for(int i = 0; i < uvs.Length; i++) {
				uvs[i] += vector;
			}
			meshFilter.sharedMesh.uv = uvs;
		}
	}
	
	public void SetOpacity(int Percentage){
		
		Color c;
		
		if(Percentage == 0)
		{
			c = meshRenderer.material.color;
			c.a = 0;
			
			meshRenderer.material.SetColor("_Color", c);
		}
		else
		{
			c = meshRenderer.material.color;
			// Percentage maps linearly to alpha, e.g. 50 gives 0.5, while RGB is kept.
			c.a = Percentage / 100f;
			
			meshRenderer.material.SetColor("_Color", c);
		}
	}
	
}
