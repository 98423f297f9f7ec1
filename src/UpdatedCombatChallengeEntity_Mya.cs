/*
 * Makes a combat entity switch between a basic weapon and an axe and gives it a smoke-bomb ability
 * in two steps. SwitchWeapon sets the damage type and animation prefix and toggles the axe object,
 * and the AnimationData override picks the axe animation set whenever the axe state is active.
 * Before the throw, DanceTo moves the entity toward the first living enemy while the dance clip
 * plays, then the throw clip plays and idle resumes.
 */
using System.Collections;
using UnityEngine;

public class UpdatedCombatChallengeEntity_Mya : UpdatedCombatChallengeEntity, ISmokeBombAbility
{
    [Header("Mya Weapon Settings")]
    public GameObject Axe;
    public MyaWeaponState WeaponState = MyaWeaponState.BASIC;

    [Header("Mya Animations Data with Axe")]
    public AnimationData animationsDataWithAxe;

    [Header("Mya Special Animations")]
    public CombatEntityAnimationData danceAnimation;
    public CombatEntityAnimationData stealAnimation;
    public CombatEntityAnimationData throwBombAnimation;

    #region ISmokeBombAbility implementation
    public IEnumerator PlayPreThrowAnimation(AbilityContext context)
    {        
        UpdatedCombatChallengeEntity caster = context.NewCaster;
        // The first entry of the caster's living enemies is the dance target.
        Transform pos = context.Challenge.GetAliveEnemies(caster)[0].transform;
		// Speed 1 and offset 1.5 are passed to DanceTo, which in turn passes the offset to
		// TargetPosition.
		yield return StartCoroutine(DanceTo(pos, 1, 1.5f, true));
        yield return null;
    }				
    public IEnumerator PlayThrowAnimation(AbilityContext context)
    {   
        if(throwBombAnimation != null)
        {
            string animName = throwBombAnimation.AnimationName;

            if(animName != string.Empty)
            {
                float length = GetAnimationLength(animName);
                PlayAnimation(animName, false);

                yield return new WaitForSeconds(length);
            }
        }
        // Idle is restarted even when no throw clip was played.
        PlayIdleAnimation();
    }
    #endregion
 	public override AnimationData AnimationData {
		get {
			// The axe animation set applies only while WeaponState is AXE; setting the property
			// always writes the base value.
			if (HasAxeSummoned())
				return animationsDataWithAxe;
			else
				return base.AnimationData;
		}
		set { base.AnimationData = value; }
	}

    private void PlayDanceAnimation()
    {
        string anim = this.danceAnimation.AnimationName;
        if (anim != string.Empty)
        {
			// A short 0.1 crossfade is used for the dance clip.
			PlayAnimation(anim, false, 0.1f);
        }
    }

    public IEnumerator PlayStealAnimation()
    {
        string anim = this.stealAnimation.AnimationName;
        if (anim != string.Empty)
        {
            float length = GetAnimationLength(anim);
			PlayAnimation(anim, false);
            yield return new WaitForSeconds(length);
        }		
        yield return null;
    }		

    public bool HasAxeSummoned()
    {
        return WeaponState == MyaWeaponState.AXE;
    }
    public void SwitchWeapon(MyaWeaponState s)
    {
        // The state is stored before the switch, so a value matched by no case is still saved, but
        // nothing else changes.
        WeaponState = s;
        switch (s)
        {
            case MyaWeaponState.BASIC:
                this.BaseAttackDamageType = DamageType.NORMAL;
                this.AnimationPrefix = string.Empty;
                AnimationAffix = string.Empty;
                EnableWeapon(s);
                break;
            case MyaWeaponState.AXE:
                this.BaseAttackDamageType = DamageType.LIGHT;
                this.AnimationPrefix = "_1";
                AnimationAffix = string.Empty;
                EnableWeapon(s);
                break;
        }
    }

    // Can't name it SwitchWeapon, because there's already 
    // a SwitchWeapon.
    private void EnableWeapon(MyaWeaponState stateSword)
    {
        switch (stateSword)
        {
            case MyaWeaponState.BASIC:
                Axe.SetActive(false);
                break;
            case MyaWeaponState.AXE:
                Axe.SetActive(true);
                break;
        }
    }


    // Moves Mya to the target while playing her dance animation.
    public virtual IEnumerator DanceTo(Transform t, float speed = 1, float offset = 0, bool displayMovingParticles = true, string moveType = "")
    {
        this.PlayDanceAnimation();
        LookAtPoint(t.transform.position);
        while (true)
        {
            // Within 0.1 units the loop stops where the entity stands without snapping to the
            // target.
            if (Vector3.Distance(transform.position, TargetPosition(t.position, offset)) <= 0.1f)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }

                break;
            }

            Vector3 dir = TargetPosition(t.position, offset) - transform.position;

            // When the remaining distance fits in one frame's step, the entity snaps to the
            // target; at speed 1 and 0.02 s per frame the step is 0.02, so 0.015 left snaps.
            if (dir.magnitude <= speed * Time.deltaTime)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }

                transform.position = TargetPosition(t.position, offset);

                break;
            }
            else
            {
                // Run particles emit only while a full step is still being taken.
                if (RunParticles)
                {
                    RunParticles.enableEmission = true;
                }
            }
            
            Vector3 newPos = Vector3.MoveTowards(transform.position, TargetPosition(t.position, offset), Time.deltaTime * speed);
            transform.position = newPos;
            yield return new WaitForEndOfFrame();
        }

        this.PlayIdleAnimation();
    }
}
