/*
 * Scrolls the material's _Waves texture along its second axis and optionally spins the object
 * about its local y axis, once per frame.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    private Transform m_transform;
    private Material m_material;

    public bool m_rotateMesh;
    public float m_rotateSpeed = 0.5f;

    public bool m_waveAlpha = true;

    public bool m_moveWaveTexture = true;
    public float m_waveSpeed = 0.02f;

    private Vector2 m_currentOffset = Vector2.zero;

    private void Start()
    {
        m_transform = GetComponent<Transform>();
        if(renderer != null)
        {
            // Without a renderer, m_material stays null and Update returns early, so neither
            // scrolling nor rotation runs.
            m_material = renderer.material;
        }
    }

    private void Update()
    {
        if(m_material == null)
        {
            return;
        }

        if (m_moveWaveTexture)
        {
            // The offset accumulates without bound at m_waveSpeed units per second.
            m_currentOffset.y += m_waveSpeed * Time.deltaTime;
            m_material.SetTextureOffset("_Waves", m_currentOffset);
        }

        if(m_rotateMesh)
        {
            Vector3 rot = m_transform.localEulerAngles;
            rot.y += m_rotateSpeed * Time.deltaTime;
            m_transform.localEulerAngles = rot;
        }
    }
}
