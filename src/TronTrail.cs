/*
 * Builds a ribbon mesh behind the object from a list of segments, oldest first. LateUpdate appends
 * a segment whenever the object has moved more than minDistance from the newest one. It then drops
 * at most one oldest segment when the list is too long or the oldest has expired. Finally it
 * rebuilds the mesh: two vertices per segment, colored and UV-mapped by remaining life, and joined
 * into quads. Segment lifetimes advance only inside that rebuild, which runs while at least two
 * segments are counted.
 */
using System.Collections.Generic;
using UnityEngine;

public class TronTrail : MonoBehaviour
{
    private Transform           goTransform;
    public Color                endColor    = new Color(1f, 1f, 1f, 0f);
    public float                height      = 1.0f;
    public int                  maxCount    = 10;
    public Vector3              normal      = Vector3.up;
    private Mesh                mesh;
    private MeshFilter          meshFilter;
    /// <summary>
    /// Shared by all trails and compared squared in IsDistanceHigh; moving 4 units gives 16 &gt; 9
    /// and adds a segment.
    /// </summary>
    private static float        minDistance = 3f;

    private readonly List<Segment> segments = new List<Segment>();

    public Color startColor = Color.white;
    public float time = 1.0f;

    private void Start()
    {
        goTransform = transform;
        meshFilter = GetComponent<MeshFilter>();
        mesh = new Mesh();
        meshFilter.mesh = mesh;

        segments.Add(new Segment(goTransform.position, goTransform.forward, time, height, normal));
    }

    private void LateUpdate()
    {
        // count is read before a new head is appended, so a segment added this frame is first
        // drawn on the next frame.
        var count = segments.Count;
        if (count > 0)
        {
            var head = segments[count - 1];
            if (IsDistanceHigh(head.location, goTransform.position, minDistance))
            {
                segments.Add(new Segment(goTransform.position, goTransform.forward, time, height, normal));
            }

            var tail = segments[0];
            if (count > maxCount || tail.time <= 0)
            {
                // Only one segment is removed per frame, so a list over maxCount shrinks
                // gradually.
                segments.Remove(tail);
                --count;
            }

            if (count > 1)
            {
                mesh.Clear();

                var vertices = new Vector3[count * 2];
                var colors = new Color[count * 2];
                var uvs = new Vector2[count * 2];
                // Segments store world positions while the mesh lives in the object's local space,
                // hence the conversion.
                Matrix4x4 matrix = goTransform.worldToLocalMatrix;
                for (int i = 0; i < count; ++i)
                {
                    var segment = segments[i];
                    var lifeTime = segment.Update(Time.deltaTime);
                    // factor is 1 for a new segment and reaches 0 when its life runs out, so the
                    // color moves from startColor toward endColor with age.
                    var factor = lifeTime / time;

                    vertices[i * 2] = matrix.MultiplyPoint(segment.leftVertex);
                    vertices[i * 2 + 1] = matrix.MultiplyPoint(segment.rightVertex);

                    uvs[i * 2] = new Vector2(factor, 0);
                    uvs[i * 2 + 1] = new Vector2(factor, 1);

                    var color = Color.Lerp(startColor, endColor, 1f - factor);
                    colors[i * 2] = color;
                    colors[i * 2 + 1] = color;

                    
                }

                var indexes = new int[(count - 1) * 6];
                 // Each pair of neighbouring segments forms a quad of two triangles; for i = 0 the
                 // indices are 0,1,2 and 2,1,3, so count segments give count-1 quads.
                 for (int i = 0; i < indexes.Length / 6; ++i)
                 {
                    indexes[i * 6] = i * 2;
                    indexes[i * 6 + 1] = i * 2 + 1;
                    indexes[i * 6 + 2] = i * 2 + 2;
                    indexes[i * 6 + 3] = i * 2 + 2;
                    indexes[i * 6 + 4] = i * 2 + 1;
                    indexes[i * 6 + 5] = i * 2 + 3;
                 }

                mesh.vertices = vertices;
                mesh.uv = uvs;
                mesh.colors = colors;
                mesh.triangles = indexes;
            }
        }
    }


    bool IsDistanceHigh(Vector3 point0, Vector3 point1, float distance)
    {
        return (point0 - point1).sqrMagnitude > distance * distance;
    }

    private class Segment
    {
        public Segment(Vector3 location, Vector3 direction, float time, float height, Vector3 normal)
        {
            this.location = location;
            this.time = time;

            // Euler(normal*90) rotates by 90 degrees about each axis set in normal; with normal up
            // it turns the facing direction sideways, placing the two vertices height/2 either
            // side of location.
            var rotate = Quaternion.Euler(normal * 90.0f);
            rightVertex = location - rotate * direction * height / 2.0f;
            leftVertex = location + rotate * direction * height / 2.0f;
        }


        public Vector3 location { get; private set; }
        public float time { get; private set; }
        public Vector3 leftVertex { get; private set; }
        public Vector3 rightVertex { get; private set; }

        public float Update(float deltaTime)
        {
            // Returns the remaining life, which can go below zero.
            return time -= deltaTime;
        }
    }
}
