/*
 * Manages a sixteen-vertex nine-slice mesh that Init gets from MeshBuilder.CreatePolyNine,
 * exposing its texture rect, overall size and corner border as properties over the shared mesh.
 * MeshBuilder.BLOCKS[block][corner] yields a vertex index; blocks 0, 2, 6 and 8 sit bottom-left,
 * bottom-right, top-left and top-right, and corners within a block run bottom-left, top-left,
 * top-right, bottom-right. Size keeps the current border, and border is clamped by the current
 * size. A mesh without sixteen entries is left alone and reads as empty.
 */
using UnityEngine;

public class UIViewNine : UIElement {
	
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
			// Reads the Rect from outer bottom-left uv 8 and outer top-right uv 6, flipping v so
			// Rect y counts from the top.
			return uvs.Length == 16 ? new Rect(uvs[8].x, 1-uvs[1].y, uvs[6].x - uvs[8].x, uvs[6].y - uvs[8].y) : new Rect();		
		}
		set {
			if(meshFilter.sharedMesh.uv.Length == 16) {
				Vector2[] uvs = meshFilter.sharedMesh.uv;
				// The texture is always cut into equal thirds whatever border the vertices use;
				// Rect(0, 0, 0.3, 0.3) gives u columns 0, 0.1, 0.2 and 0.3.
				uvs[0].x = uvs[1].x = uvs[8].x = uvs[9].x = value.x;
				uvs[2].x = uvs[3].x = uvs[10].x = uvs[11].x = value.x + value.width/3f;
				uvs[4].x = uvs[5].x = uvs[12].x = uvs[13].x = value.x + value.width*2f/3f;
				uvs[6].x = uvs[7].x = uvs[14].x = uvs[15].x = value.x + value.width;

				// Rows climb from the bottom edge at v = 1-(y+height) to the top edge at v = 1-y.
				uvs[8].y = uvs[11].y = uvs[13].y = uvs[15].y = 1-(value.y+value.height);
				uvs[9].y = uvs[10].y = uvs[12].y = uvs[14].y = 1-(value.y+value.height*2f/3f);
				uvs[0].y = uvs[3].y = uvs[5].y = uvs[7].y =  1-(value.y+value.height/3f);
				uvs[1].y = uvs[2].y = uvs[4].y = uvs[6].y = 1-(value.y);
					
				meshFilter.sharedMesh.uv = uvs;
			}
		}
	}
	
	public Vector2 size {
		get {
			Vector3[] verts = meshFilter.sharedMesh.vertices;
			// Width spans the outer left and right vertices; height runs up from the outer
			// bottom-left corner.
			return verts.Length == 16 ? new Vector2(verts[MeshBuilder.BLOCKS[2][3]].x - verts[MeshBuilder.BLOCKS[0][0]].x, verts[MeshBuilder.BLOCKS[7][1]].y - verts[MeshBuilder.BLOCKS[0][0]].y) : Vector2.zero;
		}
		set {
			// An unchanged value skips the vertex write and bounds recalculation.
			if(size != value) {

				Vector3[] verts = meshFilter.sharedMesh.vertices;
				if(verts.Length == 16) {
					Vector2 localScale = Vector2.zero;					
					// localScale is half the centre span; size (10, 4) with border (1, 1) gives
					// (4, 1), placing x edges at -5, -4, 4, 5 and y edges at -2, -1, 1, 2.
					localScale.x = (value.x - border.x*2f)/2f;
					// The clamp floors the half-span at zero, so a size under twice the border
					// collapses the centre and the mesh spans twice the border instead.
					localScale.x = Mathf.Clamp(localScale.x, 0, localScale.x);
					localScale.y = (value.y - border.y*2f)/2f;
					localScale.y = Mathf.Clamp(localScale.y, 0, localScale.y);
					
					// Only the four corner blocks are written, and the border read above stays
					// fixed while the size changes.
					verts[MeshBuilder.BLOCKS[0][0]].y = verts[MeshBuilder.BLOCKS[0][3]].y = verts[MeshBuilder.BLOCKS[2][0]].y = verts[MeshBuilder.BLOCKS[2][3]].y = -localScale.y-border.y;
					verts[MeshBuilder.BLOCKS[0][1]].y = verts[MeshBuilder.BLOCKS[0][2]].y = verts[MeshBuilder.BLOCKS[2][1]].y = verts[MeshBuilder.BLOCKS[2][2]].y = -localScale.y;
					verts[MeshBuilder.BLOCKS[6][0]].y = verts[MeshBuilder.BLOCKS[6][3]].y = verts[MeshBuilder.BLOCKS[8][0]].y = verts[MeshBuilder.BLOCKS[8][3]].y = localScale.y;
					verts[MeshBuilder.BLOCKS[6][1]].y = verts[MeshBuilder.BLOCKS[6][2]].y = verts[MeshBuilder.BLOCKS[8][1]].y = verts[MeshBuilder.BLOCKS[8][2]].y = localScale.y+border.y;
				
					verts[MeshBuilder.BLOCKS[0][0]].x = verts[MeshBuilder.BLOCKS[0][1]].x = verts[MeshBuilder.BLOCKS[6][0]].x = verts[MeshBuilder.BLOCKS[6][1]].x = -localScale.x-border.x;
					verts[MeshBuilder.BLOCKS[0][2]].x = verts[MeshBuilder.BLOCKS[0][3]].x = verts[MeshBuilder.BLOCKS[6][2]].x = verts[MeshBuilder.BLOCKS[6][3]].x = -localScale.x;
					verts[MeshBuilder.BLOCKS[2][0]].x = verts[MeshBuilder.BLOCKS[2][1]].x = verts[MeshBuilder.BLOCKS[8][0]].x = verts[MeshBuilder.BLOCKS[8][1]].x = localScale.x;
					verts[MeshBuilder.BLOCKS[2][2]].x = verts[MeshBuilder.BLOCKS[2][3]].x = verts[MeshBuilder.BLOCKS[8][2]].x = verts[MeshBuilder.BLOCKS[8][3]].x = localScale.x+border.x;

					meshFilter.sharedMesh.vertices = verts;
					meshFilter.sharedMesh.RecalculateBounds();
				}
			}
		}
	}
	
	public Vector2 border {
		get {
			Vector3[] verts = meshFilter.sharedMesh.vertices;
			// Border is the width and height of the bottom-left corner block.
			return verts.Length == 16 ? new Vector2(verts[MeshBuilder.BLOCKS[0][3]].x - verts[MeshBuilder.BLOCKS[0][0]].x, verts[MeshBuilder.BLOCKS[0][1]].y - verts[MeshBuilder.BLOCKS[0][0]].y) : Vector2.zero;
		}
		set {
			if(border != value) {
				Vector3[] verts = meshFilter.sharedMesh.vertices;
				if(verts.Length == 16) {
					Vector2 localBorder = Vector2.zero;					
					// Each axis is clamped to between zero and half the current size; with size
					// (10, 4), a border of (3, 5) becomes (3, 2).
					localBorder.x = Mathf.Clamp(value.x, 0, size.x/2f);
					localBorder.y = Mathf.Clamp(value.y, 0, size.y/2f);
				
					// Outer edges stay put and inner edges move inward from them; in the example,
					// inner rows meet at y 0 and inner columns sit at x -2 and 2.
					verts[MeshBuilder.BLOCKS[0][1]].y = verts[MeshBuilder.BLOCKS[0][2]].y = verts[MeshBuilder.BLOCKS[2][1]].y = verts[MeshBuilder.BLOCKS[2][2]].y = verts[MeshBuilder.BLOCKS[0][0]].y + localBorder.y;
					verts[MeshBuilder.BLOCKS[6][0]].y = verts[MeshBuilder.BLOCKS[6][3]].y = verts[MeshBuilder.BLOCKS[8][0]].y = verts[MeshBuilder.BLOCKS[8][3]].y = verts[MeshBuilder.BLOCKS[6][1]].y - localBorder.y;
				
					verts[MeshBuilder.BLOCKS[0][3]].x = verts[MeshBuilder.BLOCKS[0][2]].x = verts[MeshBuilder.BLOCKS[6][3]].x = verts[MeshBuilder.BLOCKS[6][2]].x = verts[MeshBuilder.BLOCKS[0][0]].x + localBorder.x;
					verts[MeshBuilder.BLOCKS[2][0]].x = verts[MeshBuilder.BLOCKS[2][1]].x = verts[MeshBuilder.BLOCKS[8][0]].x = verts[MeshBuilder.BLOCKS[8][1]].x = verts[MeshBuilder.BLOCKS[2][3]].x - localBorder.x;
				
					meshFilter.sharedMesh.vertices = verts;
					meshFilter.sharedMesh.RecalculateBounds();
				}
			}
		}
	}
	
	public override void Init () {
		base.Init();
		MeshBuilder.CreatePolyNine(this.gameObject);
	}
}
