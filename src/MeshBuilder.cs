using UnityEngine;

/// <summary>
/// Builds the per-object meshes of UIView (a 4-vertex quad) and UIViewNine (a 16-vertex nine-slice),
/// centred on the pivot, one unit wide and high, with the whole texture mapped. An existing mesh with
/// the same vertex count keeps its vertices and uvs, so a size set beforehand survives.
/// </summary>
public static class MeshBuilder {
	
	/// <summary>
	/// Vertex index of corner k (0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right) of block b
	/// (b = row*3 + col, row 0 at the bottom).
	/// </summary>
	public static readonly int[][] BLOCKS = new int[][] {
		new int[] {8, 9, 10, 11}, new int[] {11, 10, 12, 13}, new int[] {13, 12, 14, 15},
		new int[] {9, 0, 3, 10}, new int[] {10, 3, 5, 12}, new int[] {12, 5, 7, 14},
		new int[] {0, 1, 2, 3}, new int[] {3, 2, 4, 5}, new int[] {5, 4, 6, 7}
	};
	
	// Vertex index by row (bottom to top) and column (left to right).
	private static readonly int[,] GRID = new int[,] {
		{8, 11, 13, 15}, {9, 10, 12, 14}, {0, 3, 5, 7}, {1, 2, 4, 6}
	};
	
	public static void CreatePolygon(GameObject go) {
		Vector3[] verts = new Vector3[] {
			new Vector3(-0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f)
		};
		Vector2[] uvs = new Vector2[] {
			new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f)
		};
		Build(go, verts, uvs, new int[] {0, 1, 2, 0, 2, 3});
	}
	
	public static void CreatePolyNine(GameObject go) {
		Vector3[] verts = new Vector3[16];
		Vector2[] uvs = new Vector2[16];
		for(int row = 0; row < 4; row++) {
			for(int col = 0; col < 4; col++) {
				verts[GRID[row, col]] = new Vector3(col/3f - 0.5f, row/3f - 0.5f, 0f);
				uvs[GRID[row, col]] = new Vector2(col/3f, row/3f);
			}
		}
		int[] triangles = new int[54];
		for(int b = 0; b < 9; b++) {
			int[] block = BLOCKS[b];
			triangles[b*6] = block[0];
			triangles[b*6+1] = block[1];
			triangles[b*6+2] = block[2];
			triangles[b*6+3] = block[0];
			triangles[b*6+4] = block[2];
			triangles[b*6+5] = block[3];
		}
		Build(go, verts, uvs, triangles);
	}
	
	private static void Build(GameObject go, Vector3[] verts, Vector2[] uvs, int[] triangles) {
		MeshFilter filter = go.GetComponent<MeshFilter>();
		if(filter == null) filter = go.AddComponent<MeshFilter>();
		if(go.GetComponent<MeshRenderer>() == null) go.AddComponent<MeshRenderer>();
		
		Mesh old = filter.sharedMesh;
		if(old != null && old.vertices.Length == verts.Length) {
			verts = old.vertices;
			if(old.uv.Length == uvs.Length) uvs = old.uv;
		}
		
		// A new mesh per object, since UIView and UIViewNine edit the shared mesh in place.
		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		filter.sharedMesh = mesh;
	}
}
