/// <summary>
/// Runs the base attack handling, then applies PoisonousAttackBuff to the first target, credited to
/// the caster.
/// </summary>
public class PoisonousSlimeAttack : BaseAttackAbility
{
    protected override void OnAttackExecuted(AbilityContext context, bool hit = true)
    {
        base.OnAttackExecuted(context);
        BaseBuff.ApplyBuff<PoisonousAttackBuff>(context.NewGetTarget(0), context.NewCaster);
    }
}
