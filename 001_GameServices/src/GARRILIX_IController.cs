/// <summary>
/// A controller receives each GARRILIX button action and answers with a bool.
/// </summary>
public interface GARRILIX_IController {
		bool OnButtonPressed(GARRILIX_ButtonAction iButton);
}
