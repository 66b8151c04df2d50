/// <summary>
/// Gives the same feedback as the usual state and adds nothing.
/// </summary>
public class GARRILIX_ButtonState_Decision : GARRILIX_ButtonState_Usually {
		public override void Enter() {
			base.Enter();
		}

		public override void Update() {
			base.Update();
		}
}
