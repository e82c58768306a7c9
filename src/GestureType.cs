/// <summary>
/// Each gesture is its own bit, so one mask can hold several gestures; None is 0.
/// </summary>
public enum GestureType {
	None = 0,
	Begin = 1,
	Tap = 2,
	DoubleTap = 4,
	Hold = 8,
	HorizontalDrag = 16,
	VerticalDrag = 32,
	FreeDrag = 64, 
	Pinch = 128, 
	Flick = 256, 
	DragComplete = 512,
	PinchComplete = 1024,
	MouseWheel = 2048 //PC only
}
