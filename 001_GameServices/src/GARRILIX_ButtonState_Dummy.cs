/// <summary>
/// Placeholder state that switches its owner to USUALLY on the first update.
/// </summary>
public class GARRILIX_ButtonState_Dummy : GARRILIX_UIStateBase<GARRILIX_ButtonAction> {
		public override void Update() {
			base.GetThis().ChangeState(GARRILIX_UIState.USUALLY);
		}
}
