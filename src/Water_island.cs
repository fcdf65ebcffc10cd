/*
 * Spins the object about its local y axis at half a degree per second and scrolls the _Waves
 * texture diagonally at 0.02 per second on both axes.
 */
using UnityEngine;

public class Water_island : MonoBehaviour
{
    private int bumpTick = 0;
    public int bumpChangeDelay = 10;
    public Texture[] bumps;
    private Material material;
    private float m_currentOffset;
    private Transform m_transform;

    public float speed = 0.1f;
    public float wavesizespeed = 0.01f;
    public float wavespeed = 1.0f;
    public float wavetile1 = 14.0f;

    private void Start()
    {
        m_transform = GetComponent<Transform>();
        if (renderer != null)
        {
            material = GetComponent<MeshRenderer>().material;
        }
    }

    private void Update()
    {
        Vector3 rot = m_transform.localEulerAngles;
        rot.y += Time.deltaTime * 0.5f;
        m_transform.localEulerAngles = rot;
        // The offset grows without bound; after 100 seconds it is 2.
        m_currentOffset += 0.02f * Time.deltaTime;
        material.SetTextureOffset("_Waves", Vector2.one * m_currentOffset);
    }
}
