/*
 * Prepares a stage entry for a given stage ID. It sets up its button group and the tween on its
 * Locator, loads the stage image with its renderers hidden, and parents the Locator under itself
 * until ChangeParent moves it.
 */
using UnityEngine;

public class UI_Stage : GARRILIX_ButtonGroup
{
    public UI_Resource Image;
    public UI_Resource Label;
    public Transform Locator;

    private Transform mParent;

    public void SetUp(int iStageID)
    {
        base.SetUp();

        this.Locator.gameObject.GetComponent<UITween_StageSelect>().SetUp();

        this.Image.SetResource(iStageID);

        foreach (Renderer renderer in this.Image.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = false;
        }

        this.ChangeParent(null);
    }

    public void ChangeParent(Transform iParent)
    {
        // Passing null restores this object's own transform as the Locator's parent.
        if (iParent == null)
        {
            this.mParent = this.transform;
        }
        else
        {
            this.mParent = iParent;
        }

        this.Locator.parent = mParent;
    }

    protected override void Awake()
    {
        base.Awake();

        this.mParent = null;
    }
}
