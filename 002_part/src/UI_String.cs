/*
 * Draws a string from one prefab per character, loaded from ResourcePath, with one instance under
 * each entry of Locators. The string is laid out from its end: Locators[0] gets the last
 * character, so text longer than the locator count loses its leading characters. Each prefab needs
 * a UIButton, whose width sets the spacing and whose color is carried over from the previous text.
 * Instances are pooled by name, so changing the text reuses deactivated copies instead of creating
 * new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_String : MonoBehaviour
{
    /// <summary>
    /// Maps characters to the resource names used in their place.
    /// </summary>
    private static readonly string[,] SPECIALS = { { ".", "Dot" } };
    private static Dictionary<char, string> sSpecialMap = null;

    public enum Origin : int
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public Origin StringOrigin;
    public bool IsAutoPosition;
    public float FixedWidth;
    public string ResourcePath;
    public Transform[] Locators;

    private int mCharacterCount;
    private Color mColor;
    private Transform[] mCharacters;
    private float[] mWidths;
    private string mString;
    private float mWidth;
    private Dictionary<string, Stack<Transform>> mInstanceMap;

    public void Clear()
    {
        // Returns every shown instance to the pool and resets the widths, so the next SetString
        // starts empty.
        for (int i = 0; i < this.mCharacterCount; i++)
        {
            if (this.mCharacters[i] != null)
            {
                this.ReleaseInstance(this.mCharacters[i]);
                this.mCharacters[i] = null;
            }
            this.mWidths[i] = 0.0f;
        }
        this.mString = null;
        this.mWidth = 0.0f;
    }

    public void SetString(string iString)
    {
        // The same string, including null twice in a row, leaves the display untouched.
        if (iString == this.mString)
        {
            return;
        }

        // The color comes from the instance showing the last character, or gray when none is
        // shown, and is applied to every new character.
        this.mColor = this.mCharacters[0] != null ?
            this.mCharacters[0].GetComponent<UIButton>().Color : Color.gray;
        this.Clear();
        this.mString = iString;

        if (this.mString == null)
        {
            return;
        }

        int length = iString.Length;
        for (int i = 0; i < length; i++)
        {
            if (i >= this.mCharacterCount)
            {
                Debug.LogWarning("UIString[" + ResourcePath + "]: string length is overflow.");
                break;
            }

            // The index runs in reverse: for "123" with three locators, locator 0 gets '3'.
            char character = iString[length - 1 - i];
            string name = GetSpecialMap().ContainsKey(character) ?
                GetSpecialMap()[character] : character.ToString();
            string path = this.ResourcePath + "/" + name;
            this.mCharacters[i] = Resources.Load(path, typeof(Transform)) as Transform;
            UIButton button = this.mCharacters[i] != null ? this.mCharacters[i].GetComponent<UIButton>() : null;
            // A missing prefab, or one without a UIButton, is skipped with width 0, so it leaves
            // no gap.
            if (this.mCharacters[i] == null || button == null)
            {
                Debug.LogWarning("UIString[" + ResourcePath + "]: character \"" + character + "\" is not found.");
                this.mCharacters[i] = null;
                continue;
            }
            button.SetColor(this.mColor);
            // A FixedWidth above 0 gives every character the same spacing.
            this.mWidths[i] = (this.FixedWidth > 0.0f) ? this.FixedWidth : button.width;
            this.mWidth += this.mWidths[i];
        }

        Vector3 position = Vector3.zero;
        // The position starts at the right edge of the text. LEFT shifts it by the full width so
        // the text begins at 0, CENTER shifts it by half, and RIGHT leaves 0 so the text ends at
        // 0.
        switch (StringOrigin)
        {
            case Origin.LEFT:
                position.x += this.mWidth;
                break;
            case Origin.CENTER:
                position.x += this.mWidth * 0.5f;
                break;
            case Origin.RIGHT:
                break;
        }
        for (int i = 0; i < this.mCharacterCount; i++)
        {
            if (this.mCharacters[i] == null)
            {
                continue;
            }

            Vector3 character_position = position;
            // Each character is centred half its width left of the running edge. With widths of
            // 10, LEFT and "123", '3' sits at 25, '2' at 15 and '1' at 5. These are offsets within
            // each locator, and they are zero when IsAutoPosition is off.
            character_position.x -= this.mWidths[i] * 0.5f;
            Transform clone_instance = this.GetInstance(this.mCharacters[i]);
            clone_instance.parent = this.Locators[i];
            clone_instance.localPosition = this.IsAutoPosition ? character_position : Vector3.zero;
            clone_instance.localRotation = Quaternion.identity;
            clone_instance.localScale = this.mCharacters[i].localScale;
            // The slot now holds the clone rather than the prefab, so Clear releases clones.
            this.mCharacters[i] = clone_instance;
            position.x -= this.mWidths[i];
        }
    }

    private Transform GetInstance(Transform iResource)
    {
        Transform instance = null;

        if (this.mInstanceMap.ContainsKey(iResource.name))
        {
            Stack<Transform> stack = this.mInstanceMap[iResource.name];
            if (stack.Count > 0)
            {
                instance = stack.Pop();
                instance.gameObject.SetActive(true);
            }
        }

        if (instance == null)
        {
            instance = GameObject.Instantiate(iResource) as Transform;
            // Naming the clone after its prefab lets ReleaseInstance and GetInstance find the same
            // stack.
            instance.name = iResource.name;
        }

        return instance;
    }

    private void ReleaseInstance(Transform iInstance)
    {
        Stack<Transform> stack = null;

        if (this.mInstanceMap.ContainsKey(iInstance.name))
        {
            stack = this.mInstanceMap[iInstance.name];
        }
        else
        {
            stack = new Stack<Transform>();
            this.mInstanceMap.Add(iInstance.name, stack);
        }

        // The instance is deactivated rather than destroyed so it can be reused.
        iInstance.gameObject.SetActive(false);
        stack.Push(iInstance);
    }

    private void Awake()
    {
        // The locator count fixes how many characters can be shown.
        this.mCharacterCount = this.Locators.Length;
        this.mColor = Color.gray;
        this.mCharacters = new Transform[this.mCharacterCount];
        this.mWidths = new float[this.mCharacterCount];
        this.mString = null;
        this.mWidth = 0.0f;
        this.mInstanceMap = new Dictionary<string, Stack<Transform>>();
    }

    private static Dictionary<char, string> GetSpecialMap()
    {
        if (sSpecialMap == null)
        {
            sSpecialMap = new Dictionary<char, string>();
            for (int i = 0; i < SPECIALS.GetLength(0); i++)
            {
                // The key is the first character of each entry's first string.
                sSpecialMap.Add(SPECIALS[i, 0][0], SPECIALS[i, 1]);
            }
        }
        return sSpecialMap;
    }
}
