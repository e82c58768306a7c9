/// <summary>
/// Kind of input an entry reads: button, axis or progressive.
/// </summary>
public enum InputType {
	Button ,
	Axis,
	Progressive
}
