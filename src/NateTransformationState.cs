/// <summary>
/// Three transformation states; BASIC is value 0, the default of a fresh field.
/// </summary>
public enum NateTransformationState
{
	BASIC,
	WARRIOR,
	PACIFIST
}
