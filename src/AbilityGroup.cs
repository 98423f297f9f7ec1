/// <summary>
/// Enumerates ability groups, of which SPELLS is the only member declared.
/// </summary>
public enum AbilityGroup
{
	SPELLS
}
