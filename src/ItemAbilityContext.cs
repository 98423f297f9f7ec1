/// <summary>
/// Context for item use. It leaves the turn unused and reads target count and targeting type from
/// Item, which must be set before either is read.
/// </summary>
public class ItemAbilityContext : AbilityContext
{
	public Item Item;

	public bool WasUsed = true;
	public int ItemIndex;

	public ItemAbilityContext(string spellId, UpdatedCombatChallengeEntity caster) : 
	base(spellId, caster, 1)
	{
		UsesTurn = false;
	}

	public override int TargetCount
	{
		get
		{
			return Item.TargetCount;
		}
	}

	public override TargetingType GetTargetingType
	{
		get
		{
			return Item.TargetingType;
		}
	}
}
