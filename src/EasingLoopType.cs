/// <summary>
/// Whether an ease stops at its end, restarts, or goes back and forth.
/// </summary>
public enum EasingLoopType {
	None,
	Loop,
	PingPong
}
