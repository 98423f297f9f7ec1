/// <summary>
/// Runs the base attack handling, then applies PoisonousAttackBuff3 to the first target, credited
/// to the caster.
/// </summary>
public class PoisonousSlimeAttack3 : BaseAttackAbility
{
    protected override void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
        base.OnAttackExecuted(context);
        BaseBuff.ApplyBuff<PoisonousAttackBuff3>(context.NewGetTarget(0), context.NewCaster);
    }
}
