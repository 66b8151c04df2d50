/*
 * Pushes a whole color, or one part of a color, to every UIButton, SpriteText and
 * UI_ColorReflector under this object, including inactive ones. Each call looks up the three
 * component lists again, so elements added later are also reached. SetColor replaces each target's
 * full color. The other methods read each target's current color, change one part and write it
 * back, so each target keeps its own values for the other channels.
 */
using UnityEngine;

public class UI_Color : MonoBehaviour
{
    public void SetColor(Color iColor)
    {
        // Alpha is overwritten too, so a translucent target takes on iColor's opacity.
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            iButton.SetColor(iColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            iText.SetColor(iColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            iReflector.SetColor(iColor);
        }
    }

    public void SetRGB(Color iColor)
    {
        // One copy is reused for all three loops. Its alpha is reset from each target just before
        // use, so only RGB comes from iColor. Example: iColor (1,0,0,1) on a button with alpha 0.5
        // gives (1,0,0,0.5).
        Color newColor = iColor;
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            newColor.a = iButton.color.a;
            iButton.SetColor(newColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            newColor.a = iText.color.a;
            iText.SetColor(newColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            // Reflectors expose their color through GetColor instead of a color field.
            newColor.a = iReflector.GetColor().a;
            iReflector.SetColor(newColor);
        }
    }
    public void SetAlpha(float iAlpha)
    {
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            // Color is a struct, so this is a copy, and the change takes effect only through
            // SetColor.
            Color newColor = iButton.color;
            // Values are not clamped, so anything outside 0..1 is passed through unchanged.
            newColor.a = iAlpha;
            iButton.SetColor(newColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            Color newColor = iText.color;
            newColor.a = iAlpha;
            iText.SetColor(newColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            Color newColor = iReflector.GetColor();
            newColor.a = iAlpha;
			iReflector.SetColor(newColor);
        }
    }
    /// <summary>
    /// 设置颜色:红色部分
    /// </summary>
    /// <param name="iRed">红色的值</param>
    public void SetRed(float iRed)
    {
        // Only red changes. For example, (0.2,0.4,0.6,1) with iRed 0.9 becomes (0.9,0.4,0.6,1).
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            Color newColor = iButton.color;
            newColor.r = iRed;
            iButton.SetColor(newColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            Color newColor = iText.color;
            newColor.r = iRed;
            iText.SetColor(newColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            Color newColor = iReflector.GetColor();
            newColor.r = iRed;
			iReflector.SetColor(newColor);
        }
    }
    /// <summary>
    /// 设置颜色:绿色部分
    /// </summary>
    /// <param name="iGreen">绿色的值</param>
    public void SetGreen(float iGreen)
    {
        // Same read-modify-write pattern, applied to green only.
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            Color newColor = iButton.color;
            newColor.g = iGreen;
            iButton.SetColor(newColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            Color newColor = iText.color;
            newColor.g = iGreen;
            iText.SetColor(newColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            Color newColor = iReflector.GetColor();
            newColor.g = iGreen;
			iReflector.SetColor(newColor);
        }
    }
    /// <summary>
    /// 设置颜色:蓝色部分
    /// </summary>
    /// <param name="iBlue">蓝色的值</param>
    public void SetBlue(float iBlue)
    {
        // Same pattern, applied to blue only.
        foreach(UIButton iButton in GetComponentsInChildren<UIButton>(true))
        {
            Color newColor = iButton.color;
            newColor.b = iBlue;
            iButton.SetColor(newColor);
        }
        foreach(SpriteText iText in GetComponentsInChildren<SpriteText>(true))
        {
            Color newColor = iText.color;
            newColor.b = iBlue;
            iText.SetColor(newColor);
        }
        foreach(UI_ColorReflector iReflector in GetComponentsInChildren<UI_ColorReflector>(true))
        {
            Color newColor = iReflector.GetColor();
            newColor.b = iBlue;
			iReflector.SetColor(newColor);
        }
    }
}
