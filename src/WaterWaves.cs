/*
 * Makes the shared material's main texture breathe. Its vertical scale oscillates between 0.65 and
 * 0.95, and its horizontal offset is set to half of the remaining 1 - scale.
 */
using UnityEngine;

public class WaterWaves : MonoBehaviour
{
    public float scale1;
    private Material material;
    public float speed = 0.01f;

    private void Start()
    {
        if (base.renderer != null)
        {
            // Because this is the shared material, every renderer using it animates together.
            material = base.renderer.sharedMaterial;
        }
    }

    private void Update()
    {
        if (material == null)
        {
            return;
        }
        scale1 = 0.8f + (0.15f * Mathf.Sin(speed * Time.time));
        float y = (1f - scale1)/2;
        material.SetTextureScale("_MainTex", new Vector2(1f, scale1));
        material.SetTextureOffset("_MainTex", Vector2.right * y);
    }


}
