/// <summary>
/// Device a binding is learned from: keyboard or controller.
/// </summary>
public enum LearnDevice {
	keyboard,
	controller
}
