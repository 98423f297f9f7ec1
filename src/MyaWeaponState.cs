/// <summary>
/// Two weapon states; BASIC is value 0, so it is the default.
/// </summary>
public enum MyaWeaponState
{
	BASIC,
	AXE
}
