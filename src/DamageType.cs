/// <summary>
/// Kinds of damage: NORMAL, LIGHT and MAGIC, with underlying values 0, 1 and 2.
/// </summary>
public enum DamageType
{
	NORMAL,
	LIGHT,
	MAGIC
}
