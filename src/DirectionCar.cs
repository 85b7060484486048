/// <summary>
/// The side a car comes from; Game3d.GetHoseFuel picks a pump on that side.
/// </summary>
public enum DirectionCar {
	Left,
	Right
}
