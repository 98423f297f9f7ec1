/// <summary>
/// Runs the base attack handling, then applies PoisonousAttackBuff2 to the first target, credited
/// to the caster.
/// </summary>
public class PoisonousSlimeAttack2: BaseAttackAbility
{
    protected override void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
        base.OnAttackExecuted(context);
        BaseBuff.ApplyBuff<PoisonousAttackBuff2>(context.NewGetTarget(0), context.NewCaster);
    }
}
