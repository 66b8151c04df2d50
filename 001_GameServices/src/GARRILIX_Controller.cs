/*
 * Controller that turns any button press into an OnButtonPressed message to every component on its
 * own object. It also keeps a list of tweens it can trigger or query by action ID.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GARRILIX/Controllers/Controller")]
public class GARRILIX_Controller : MonoBehaviour, GARRILIX_IController {
		private List<GARRILIX_Tween> mTweens = new List<GARRILIX_Tween>();
		private bool mIsDispachMessage;

		public virtual bool OnButtonPressed(GARRILIX_ButtonAction iButton) {
			// SendMessage reaches this method too, so the flag turns that nested call into a false
			// return instead of endless recursion; the outer call always returns true.
			if (this.mIsDispachMessage == false) {
				this.mIsDispachMessage = true;
				base.gameObject.SendMessage("OnButtonPressed", iButton);
				this.mIsDispachMessage = false;
				return true;
			}
			return false;
		}

		public void AddTween(GARRILIX_Tween iTween) {
			this.mTweens.Add(iTween);
		}

		public void RemoveTween(GARRILIX_Tween iTween) {
			this.mTweens.Remove(iTween);
		}

		public void ExecuteTween(string iActionID) {
			this.ExecuteTween(iActionID, null);
		}

		public void ExecuteTween(string iActionID, object iParameter) {
			foreach (GARRILIX_Tween tween in this.mTweens) {
				// Null entries in the list are skipped.
				if (tween != null) {
					tween.OnAction(iActionID, iParameter);
				}
			}
		}
		public bool IsExecutingTween(string iActionID) {
			foreach (GARRILIX_Tween tween in this.mTweens) {
				if (tween != null) {
					if (tween.IsInAction(iActionID)) {
						return true;
					}
				}
			}
			return false;
		}

		protected virtual void Awake() {
			this.mIsDispachMessage = false;
		}

		protected virtual void OnDestroy() {
			this.mTweens.Clear();
			this.mTweens = null;
		}
}
