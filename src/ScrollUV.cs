/*
 * Scrolls a material's texture offset each frame at uvAnimationRate units per second.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class ScrollUV : MonoBehaviour
{
    public int       materialIndex = 0;
    public string    shaderProperty = "_MainTex";
    public Vector2   uvAnimationRate = new Vector2(1.0f, 1.0f);
    Vector2          uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // The offset grows even while the renderer is hidden, so scrolling resumes further on; at
        // rate 1 it moves 1 unit per second.
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        if (renderer.enabled)
        {
            // materialIndex must lie within sharedMaterials, and the shared material changes for
            // every renderer using it.
            renderer.sharedMaterials[ materialIndex ].SetTextureOffset( shaderProperty, uvOffset );
        }
        
    }
}
