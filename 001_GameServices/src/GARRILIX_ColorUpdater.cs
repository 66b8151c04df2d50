/*
 * Reapplies the UIButton's own color every frame, both in the editor and at runtime.
 */
using UnityEngine;

[AddComponentMenu("GARRILIX/Support/Color Updater")]
[RequireComponent(typeof(UIButton))]
[ExecuteInEditMode]
public class GARRILIX_ColorUpdater : MonoBehaviour {
		private void Update() {
			UIButton button = base.GetComponent<UIButton>();
			button.SetColor(button.color);
		}
}
