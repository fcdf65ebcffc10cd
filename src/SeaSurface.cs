/*
 * Animates a sea mesh by bobbing each vertex's z between -height and +height and writing a
 * matching alpha into the vertex colours. Awake takes the mesh and calls WaveInit to offset
 * vertices in sine-shaped runs, with every vertex starting upward. Update runs only while the
 * renderer is visible and IsFastDevice holds; it moves each vertex by speed per second and
 * reverses it past either limit. Colours are written on every animated frame, but positions reach
 * the mesh only when meshAnimation is on.
 */
using UnityEngine;

public class SeaSurface : AObject
{
    private Color[] colors;
    private int[] directions;
    private Renderer goRenderer;
    public float height = 0.05f;
    private Mesh mesh;
    public bool meshAnimation = false;
    private Vector3[] meshVertices;
    public bool recalculateNormal = false;
    private int segmentCount;
    public float speed = 1f;
    public float waveLenght = 2f;
    private int wavesCount = 25;

    public Transform gTransform
    {
        get
        {
            return goTransform;
        }
    }

    public Renderer gRenderer
    {
        get
        {
            return goRenderer;
        }
    }

    public int layer
    {
        get
        {
            return gameObject.layer;
        }
    }

    private void Awake()
    {
        goRenderer = gameObject.renderer;
        MeshFilter meshFilter = (MeshFilter)base.GetComponent(typeof(MeshFilter));
        // The mesh property gives this object its own mesh instance, so vertex and colour edits
        // stay on this object.
        mesh = meshFilter.mesh;
        WaveInit(mesh.vertices);
    }

    private void Update()
    {
        if (goRenderer.isVisible && Utils.IsFastDevice())
        {
            float deltaTime = Time.deltaTime;
            Vector3[] vertices = meshVertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 vector = vertices[i];
                // A vertex can overshoot a limit by one frame's step before it reverses, because
                // the checks use strict comparisons.
                if (vector.z > height)
                {
                    directions[i] = -1;
                }
                if (vector.z < -height)
                {
                    directions[i] = 1;
                }
                vector.z += (deltaTime * speed) * directions[i];
                vertices[i] = vector;
                // Maps z from -height..height to alpha 0..1, floored at 0.25. With height 0.05, z
                // 0.025 gives 0.75, and z -0.05 gives 0, which is shown as 0.25.
                float alpha = (0.5f * vector.z) / height + 0.5f;
                colors[i] = new Color(0f, 0f, 0f, alpha > 0.25f ? alpha : 0.25f);
            }
            mesh.colors = colors;
            meshVertices = vertices;
            if (meshAnimation)
            {
                mesh.vertices = meshVertices;
                if (recalculateNormal)
                {
                    mesh.RecalculateNormals();
                }
            }
        }
    }

    /// <summary>
    /// Splits the vertices into at most wavesCount runs; with 1000 vertices each run is 40 long, and
    /// with 121 each is 5 long and the last one stops at the end of the array.
    /// </summary>
    private Vector3[] WaveInit(Vector3[] vertices)
    {
        directions = new int[vertices.Length];
        colors = new Color[vertices.Length];
        segmentCount = (vertices.Length + wavesCount - 1)/wavesCount;
        for (int i = 0; i < vertices.Length; i += segmentCount)
        {
            for (int k = 0; k < segmentCount && i + k < vertices.Length; k++)
            {
                Vector3 vector = vertices[i + k];
                vector.z += (Mathf.Sin((k*waveLenght) + (waveLenght * Random.Range(-1, 1))) * height) + Random.Range(-height/10f, height/10f);
                vertices[i + k] = vector;
                directions[i + k] = 1;
            }
        }
        meshVertices = vertices;
        if (meshAnimation)
        {
            mesh.vertices = meshVertices;
            mesh.RecalculateNormals();
        }
        return vertices;
    }
}
