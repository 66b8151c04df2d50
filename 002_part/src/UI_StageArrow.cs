/*
 * Replaces whatever sits under ImageLocator with a fresh arrow image prefab chosen by the current
 * language.
 */
using UnityEngine;

public class UI_StageArrow : MonoBehaviour
{
    private const string ARROW_IMAGE_FORMAT = "StageSelect/Image_001";

    public Transform ImageLocator;

    public void SetUp()
    {
        foreach (Transform transform in this.ImageLocator)
        {
            // Destroy takes effect at the end of the frame, so the old children remain until then.
            Destroy(transform.gameObject);
        }

        string path = ARROW_IMAGE_FORMAT;
        if (Localize.GetLanguage() != Localize.Language.JAPANESE)
        {
            // Languages other than Japanese append "_" and the language value to the path.
            path += "_" + Localize.GetLanguage();
        }

        Transform arrow = Resources.Load(path, typeof(Transform)) as Transform;
        Transform arrow_instance = SceneManager.InstantiateOnScene<Transform>(arrow, this.ImageLocator);
        // The instance gets the prefab's own local scale.
        arrow_instance.localScale = arrow.localScale;
        arrow = null;
    }
}
