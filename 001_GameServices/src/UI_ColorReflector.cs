/*
 * Reads and writes the color of this object's Renderer material for UI_Color, on either the shared
 * asset or the renderer's own instance.
 */
using UnityEngine;

public class UI_ColorReflector : MonoBehaviour
{
    /// <summary>
    /// When true, edits go to sharedMaterial and affect every renderer that uses it.
    /// </summary>
    public bool IsShared = false;
    
    private Renderer mRenderer;

    public void SetColor(Color iColor)
    {
        // The lazy lookup covers calls that arrive before Awake.
        if (mRenderer == null)
            mRenderer = GetComponent<Renderer>();
        Material material = IsShared ? mRenderer.sharedMaterial : mRenderer.material;
        material.color = iColor;
    }
    public Color GetColor()
    {
        if (mRenderer == null)
            mRenderer = GetComponent<Renderer>();
        Material material = IsShared ? mRenderer.sharedMaterial : mRenderer.material;
        return material.color;
    }

    void Awake()
    {
        mRenderer = GetComponent<Renderer>();
    }
}
