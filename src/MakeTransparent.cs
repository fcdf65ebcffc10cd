/*
 * On start, gives the object's mesh material a white color with the configured Alpha, if a
 * MeshRenderer exists.
 */
using UnityEngine;

public class MakeTransparent : MonoBehaviour
{
	public float Alpha = 1.0f;

    public void Start()
    {
        var rend = GetComponent<MeshRenderer>();
        if (rend != null)
            rend.renderer.material.color = new Color(1, 1, 1, Alpha);
    }
}
