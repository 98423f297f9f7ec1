/*
 * Duplicates the casting entity in mid-fight. When the caster implements ISplitAbility and reports
 * CanSplit, CastChain plays a sound and the caster's split animation, then Split clones the
 * caster's GameObject, shares its health with the clone, registers the clone with the challenge
 * and walks the pair apart. Finish runs whether or not a split happened.
 */
using System.Collections;
using UnityEngine;

public class SplitAbility : Ability
{
    public float minHPRequiredToSplit = 0.5f;
    
    protected override IEnumerator CastChain(AbilityContext context)
    {
        context.OriginPoint = context.NewCaster.transform.position;

        ISplitAbility splitableObj = context.NewCaster as ISplitAbility;

        if (splitableObj != null && splitableObj.CanSplit)
        {

            TryPlaySoundEffect(0);

            yield return StartCoroutine(splitableObj.PlaySplitAnimation(context));
            yield return StartCoroutine(Split(context));
        }
        Finish(context);
    }

    protected internal virtual IEnumerator Split(AbilityContext context)
    {
        GameObject orig = context.NewCaster.gameObject;
        GameObject clone = GameObject.Instantiate(orig) as GameObject;
        clone.transform.parent = orig.transform.parent;
        clone.transform.localPosition = orig.transform.localPosition;

        // Health is shared evenly, so a caster at 0.8 leaves both copies at 0.4 and the total
        // stays the same.
        float hp = context.NewCaster.HealthInPercent;
        context.NewCaster.HealthInPercent = hp / 2;


        UpdatedCombatChallengeEntity newEnemy = clone.GetComponent<UpdatedCombatChallengeEntity>();

        newEnemy.HealthInPercent = hp / 2;
        
        context.Challenge.EnterNewEnemyInChallenge(newEnemy);

        // Both copies lose their remaining actions, so neither acts again this turn.
        context.NewCaster.ActionsLeft = 0;
        newEnemy.ActionsLeft = 0;

        // The clone starts on the caster's local position, so moving it 0.65 along -right and the
        // caster 0.65 along +right leaves the two side by side, 1.3 units apart.
        Vector3 cloneNewPos = newEnemy.transform.position + newEnemy.transform.right * -0.65f;
        Vector3 casterNewPos = context.NewCaster.transform.position + context.NewCaster.transform.right * 0.65f;
        // The facing point defaults to the caster's WantedForward, captured before the move, and
        // is replaced by Nate's position while Nate is alive.
        Vector3 forward = context.NewCaster.WantedForward;

        // The clone's walk is not awaited and only the caster's walk is, so both move at the same
        // time.
        StartCoroutine(MoveEntity(newEnemy, cloneNewPos));
        yield return StartCoroutine(MoveEntity(context.NewCaster, casterNewPos));

        UpdatedCombatChallengeEntity nate = context.Challenge.Nate;

        if(nate != null && nate.IsAlive)
        {
            forward = nate.transform.position;
        }

        newEnemy.LookAtPoint(forward);
        context.NewCaster.LookAtPoint(forward);

        yield return new WaitForSeconds(.7f);
        newEnemy.PlayIdleAnimation();
        context.NewCaster.PlayIdleAnimation();        
    }

    IEnumerator MoveEntity(UpdatedCombatChallengeEntity entity, Vector3 pos)
    {
        yield return StartCoroutine(entity.RunTo(pos, 1, 0, true));
    }
}
