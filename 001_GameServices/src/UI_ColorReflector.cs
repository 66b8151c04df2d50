using UnityEngine;

public class UI_ColorReflector : MonoBehaviour
{
    public bool IsShared = false;
    
    private Renderer mRenderer;

    public void SetColor(Color iColor)
    {
        if (mRenderer == null)
            mRenderer = GetComponent<Renderer>();
        Material iMaterial = IsShared ? mRenderer.sharedMaterial : mRenderer.material;
        iMaterial.color = iColor;
    }
    public Color GetColor()
    {
        if (mRenderer == null)
            mRenderer = GetComponent<Renderer>();
        Material iMaterial = IsShared ? mRenderer.sharedMaterial : mRenderer.material;
        return iMaterial.color;
    }

    void Awake()
    {
        mRenderer = GetComponent<Renderer>();
    }
}
