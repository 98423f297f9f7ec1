/*
 * Represents one combatant in a turn-based challenge. It holds health, team side, stun, rush, daze
 * and silence state, sound and effect references, and it drives its own animation and movement.
 * Challenge code drives it through ChallengeStarted, StartOfTurn and EndOfTurn, TakeDamage and
 * HealDamage, and the RunTo and JumpToPoint coroutines. The static hit, kill and attack events of
 * UpdatedCombatChallenge reach every enabled entity, and each entity reacts only when it is the
 * one named. Buffs live as components on the same GameObject, and animation names are resolved
 * through prefix and affix fallbacks before anything plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Prilatix.SoundClip;

/// <summary>
/// Implements IAbilityCaster through the targeted flag accessors. Most behaviour is virtual so that
/// subclasses can replace the effect, animation and movement steps.
/// </summary>
public class UpdatedCombatChallengeEntity : MonoBehaviour, IAbilityCaster
{
    public bool canDefend = false;
    /// <summary>
    /// Backing flag for getIsTargeted and setIstargeted. This class only stores it and never
    /// changes it on its own.
    /// </summary>
    private bool isTargetedWithBaseAttack = false;
    public string Name;
    public string NameLocalizationId;
    /// <summary>
    /// Filled lazily by the _transform property and set again in Start, so transform lookups happen
    /// only once.
    /// </summary>
    private Transform _cachedTransform;
    public DamageType BaseAttackDamageType;

    #region IAbilityCaster Methods
    public bool getIsTargeted()
    {
        return isTargetedWithBaseAttack;
    }

    public void setIstargeted(bool isTargeted)
    {
        this.isTargetedWithBaseAttack = isTargeted;
    }

    #endregion
    /// <summary>
    /// Coroutine used when this entity casts an ability. It acts only while Challenge is set and
    /// started: it shows the turn panel with the ability's localized name, spawns a caster effect,
    /// waits for the effect's lifetime and then yields one more frame. Outside a started challenge
    /// it only yields that single frame. Player-team casters always use the player effect at their
    /// own position.
    /// </summary>
    public virtual IEnumerator PlaySpellCastEffect(Ability ability)
    {
        if (Challenge != null && Challenge.IsStarted)
        {
            InstancedMonoBehaviour<ChallengeGUI>.Instance.DisplayPlayerTurnPanel(ability.LocalizedName);
            // The same value is the effect's lifetime and the wait below, so the coroutine ends
            // just as the effect expires.
            float effectTime = 2;
            if (OnPlayerTeam)
            {
                EffectsManager.Instance.InstantiateEffectForTimeInterval(
                    EffectsManager.EffectTypes.DefaultPlayerCasterEffect,
                    _transform.position,
                    effectTime, Vector3.zero);
            }
            else
            {
                // The enemy is matched by exact Name text. Every other enemy gets the default
                // enemy effect at its own position.
                if (Name == "Demolition Boss")
                {
                    var spawnPos = this._transform.position;
                    // Outside that scene the effect moves 2 units toward negative z and gets 7 *
                    // Vector3.one, that is (7,7,7), as its last argument. In that scene it moves 2
                    // units toward positive z and gets (8,8,8).
                    if (Application.loadedLevelName != "ChapterX_Scene_1_5")
                    {
                        spawnPos += new Vector3(0, 0, -2);
                        EffectsManager.Instance.InstantiateEffectForTimeInterval(
                        EffectsManager.EffectTypes.DefaultEnemyCasterEffect,
                        spawnPos,
                        effectTime, 7 * Vector3.one);
                    }
                    else
                    {
                        spawnPos += new Vector3(0, 0, 2);
                        EffectsManager.Instance.InstantiateEffectForTimeInterval(
                        EffectsManager.EffectTypes.DefaultEnemyCasterEffect,
                        spawnPos,
                        effectTime, 8 * Vector3.one);
                    }
                }
                else
                {
                    EffectsManager.Instance.InstantiateEffectForTimeInterval(
                    EffectsManager.EffectTypes.DefaultEnemyCasterEffect,
                    _transform.position,
                    effectTime, Vector3.zero);
                }
            }
            yield return new WaitForSeconds(effectTime);
        }

        // Both paths finish with one extra frame, so a caller yielding on this coroutine always
        // resumes at least one frame later.
        yield return null;
    }

    /// <summary>
    /// The inspector slider limits this chance to the 0 to 1 range.
    /// </summary>
    [Range(0f, 1f)]
    public float DefendChance = 0.3f;
    /// <summary>
    /// IsHumanoid reads these values. Only Guard and Orc count as humanoid.
    /// </summary>
    public enum Type { NotSet, Guard, Orc, Animal }  //add more types if needed

    /// <summary>
    /// Returns the cached transform and fetches it on first use if Start has not run yet. Methods
    /// called before Start therefore still get a valid transform.
    /// </summary>
    private Transform _transform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
        set { _cachedTransform = value; }
    }

    /// <summary>
    /// NotSet and Animal both return false.
    /// </summary>
    public bool IsHumanoid()
    {
        return (type == Type.Guard || type == Type.Orc);
    }

    /// <summary>
    /// Every sound slot is optional. A null clip is skipped silently, so an entity without sounds
    /// can still go through every handler.
    /// </summary>
    private void TryPlaySound(SoundClip soundClip)
    {
        if (soundClip != null)
        {
            soundClip.Play();
        }
    }

    /// <summary>
    /// The aura is shown only when it is assigned, the entity is alive and not stunned, and it
    /// carries no PetrifyAttackBuff component. In every other case it is hidden, so calling this
    /// method also refreshes a stale aura.
    /// </summary>
    public virtual void ShowAura()
    {
        if (turnAvailableAura != null && IsAlive && !Stunned && GetBuff<PetrifyAttackBuff>() == null)
        {
            turnAvailableAura.SetActive(true);
        }
        else
        {
            HideAura();
        }
    }

    public virtual void HideAura()
    {
        if (turnAvailableAura != null)
        {
            turnAvailableAura.SetActive(false);
        }
    }

    /// <summary>
    /// True when a PetrifyAttackBuff component is present. The damage animations read it to keep a
    /// petrified entity from turning.
    /// </summary>
    public bool IsPetrified
    {
        get
        {
            return GetComponent<PetrifyAttackBuff>() != null;
        }

    }
    #region State Info

    [Header("State Info")]
    public Type type = Type.NotSet;

    /// <summary>
    /// Reset to false by ChallengeStarted and by every StartOfTurn, so the flag lasts for a single
    /// turn.
    /// </summary>
    public bool UsedSignatureSkill
    {
        get { return usedSignatureSkill; }
        set { usedSignatureSkill = value; }
    }
    /// <summary>
    /// HandleonHit reads this to choose the defending hit sound, and PlayIdleAnimation reads it to
    /// choose the defensive stance.
    /// </summary>
    public bool IsDefending = false;

    #endregion

    #region Health Info

    /// <summary>
    /// FormerlySerializedAs keeps values stored under the earlier field names in scenes and prefabs
    /// when they load.
    /// </summary>
    [Header("Health Settings")]
    [FormerlySerializedAs("Health")]
    [SerializeField]
    protected int health = 100;

    [SerializeField]
    [FormerlySerializedAs("MaxHealth")]
    protected int maxHealth = 100;
    /// <summary>
    /// Fraction of MaxHealth below which PlayIdleAnimation prefers the critical idle. With 0.3 and
    /// a maximum of 100, health 29 gives 0.29 and uses it, while health 30 does not.
    /// </summary>
    public float critHP = 0.3f;

    /// <summary>
    /// The setter clamps the current health to the new maximum. With health 80, setting 50 leaves
    /// health at 50. Raising the maximum never raises health.
    /// </summary>
    public int MaxHealth
    {
        get { return maxHealth; }
        set
        {
            maxHealth = value;
            health = Mathf.Clamp(health, 0, value);
        }
    }

    /// <summary>
    /// The protected setter does no clamping. TakeDamage and HealDamage clamp right after they
    /// assign.
    /// </summary>
    public int Health
    {
        get { return health; }
        protected set { health = value; }
    }

    #endregion

    #region Entity Info

    /// <summary>
    /// Stunned and IsStunned come from StunCount, not from this field.
    /// </summary>
    [SerializeField]
    protected bool isStunned = false;
    [SerializeField]
    protected bool isRushed = false;
    [SerializeField]
    protected bool isDazed = false;
    [SerializeField]
    protected bool isRaged = false;
    [SerializeField]
    protected bool isSilenced = false;

    [SerializeField]
    [FormerlySerializedAs("EntityStats")]
    private EntityStats entityStats;
    public int enemyExpGiven = 0;

    /// <summary>
    /// Decides friendliness, PlayerControlled, which caster effect plays and which quest counter
    /// rises when this entity dies.
    /// </summary>
    public bool OnPlayerTeam = true;

    /// <summary>
    /// Virtual so that subclasses can supply stats from elsewhere. UpdateStun, LoseEndurancePoint
    /// and LoadFromTeamMember use it without a null check.
    /// </summary>
    public virtual EntityStats EntityStats
    {
        get { return entityStats; }
    }

    #endregion

    #region Entity Object References
    /// <summary>
    /// Sound slots played by the event handlers and the movement coroutines. Any slot may be left
    /// empty.
    /// </summary>
    public SoundClip OnGettingHitSound;
    public SoundClip OnGettingCriticalHitSound;
    public SoundClip OnGettingHitWhileDefendingSound;
    public SoundClip OnAttackSound;
    public SoundClip OnStartRunSound;
    public SoundClip OnMoveSound;
    public SoundClip OnCriticalAttackSound;
    public SoundClip OnKilledSound;

    /// <summary>
    /// Shown and hidden by UpdateStun and hidden in the death idle. While it exists,
    /// ActivateSilence places the silence marker 0.3 units above it.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("StunEffect")]
    [Header("Object References")]
    private GameObject stunEffect;
    /// <summary>
    /// Anchor for the daze, silence, stun and endurance effects. ActivateDaze with effects,
    /// ActivateSilence with effects, UpdateStun and LoseEndurancePoint all read its transform
    /// without a null check.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("Center")]
    private GameObject center;
    /// <summary>
    /// Hidden both in Start and in ChallengeStarted.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("TargetIndicator")]
    private GameObject targetIndicator;
    /// <summary>
    /// Toggled only through ShowAura and HideAura.
    /// </summary>
    [SerializeField]
    protected GameObject turnAvailableAura;
    /// <summary>
    /// If left empty, Start looks for it under feetSocket. RunTo turns its emission on while moving
    /// and off on arrival.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("RunParticles")]
    private ParticleSystem runParticles;
    /// <summary>
    /// Also the parent passed when casting particles spawn, and it is hidden on death for entities
    /// whose name contains "Eye Bat".
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("FeetSocket")]
    private GameObject feetSocket;
    [SerializeField]
    [FormerlySerializedAs("CastingParticles")]
    private GameObject castingParticles;
    [SerializeField]
    [FormerlySerializedAs("RightHandSocket")]
    private GameObject rightHandSocket;
    [SerializeField]
    [FormerlySerializedAs("LeftHandSocket")]
    private GameObject leftHandSocket;

    public virtual GameObject StunEffect
    {
        get { return stunEffect; }
        set { stunEffect = value; }
    }

    public virtual GameObject Center
    {
        get { return center; }
        set { center = value; }
    }

    public virtual GameObject TargetIndicator
    {
        get { return targetIndicator; }
        set { targetIndicator = value; }
    }

    public virtual ParticleSystem RunParticles
    {
        get { return runParticles; }
        set { runParticles = value; }
    }

    public virtual GameObject FeetSocket
    {
        get { return feetSocket; }
        set { feetSocket = value; }
    }


    public virtual GameObject CastingParticles
    {
        get { return castingParticles; }
        set { castingParticles = value; }
    }

    public virtual GameObject RightHandSocket
    {
        get { return rightHandSocket; }
        set { rightHandSocket = value; }
    }

    public virtual GameObject LeftHandSocket
    {
        get { return leftHandSocket; }
        set { leftHandSocket = value; }
    }

    #endregion

    #region Animation
    /// <summary>
    /// Prefix and affix are wrapped around base animation names in GetAnimation. When both are
    /// empty, names are used as given.
    /// </summary>
    [Header("Animation Settings")]

    [SerializeField]
    [FormerlySerializedAs("AnimationPrefix")]
    private string animationPrefix = string.Empty;
    [SerializeField]
    [FormerlySerializedAs("AnimationAffix")]
    private string animationAffix = string.Empty;
    [SerializeField]
    [FormerlySerializedAs("AnimationData")]
    private AnimationData animationData = null;
    /// <summary>
    /// If unassigned, Start takes the first Animation found on a direct child of this transform.
    /// </summary>
    [SerializeField]
    private Animation animation;


    public virtual string AnimationPrefix
    {
        get { return animationPrefix; }
        set { animationPrefix = value; }
    }

    public virtual string AnimationAffix
    {
        get { return animationAffix; }
        set { animationAffix = value; }
    }

    public virtual AnimationData AnimationData
    {
        get { return animationData; }
        set { animationData = value; }
    }
    public virtual Animation Animation
    {
        get { return animation; }
    }

    #endregion

    /// <summary>
    /// The facing that Update turns toward each frame during a started challenge. Start sets it
    /// from the current forward, and LookAtPoint and LookAtPointSmooth change it.
    /// </summary>
    public Vector3 WantedForward { get; set; }

    /// <summary>
    /// The getter uses float division, so 25 of 100 gives 0.25. The setter truncates toward zero:
    /// MaxHealth 75 and value 0.5 give 37.5, stored as 37. The setter does no clamping.
    /// </summary>
    public float HealthInPercent
    {
        get { return (float)Health / (float)MaxHealth; }
        set { Health = (int)(MaxHealth * value); }
    }

    /// <summary>
    /// Alive means any health above zero.
    /// </summary>
    public bool IsAlive
    {
        get { return HealthInPercent > 0f; }
    }

    /// <summary>
    /// Only an exactly empty id falls back to the raw Name. Any other id is looked up in
    /// LocalizationData.
    /// </summary>
    public string LocalizedName
    {
        get
        {
            if (NameLocalizationId == string.Empty)
            {
                return Name;
            }
            else
            {
                return LocalizationData.GetData(NameLocalizationId);
            }
        }
    }

    /// <summary>
    /// Derived from StunCount, so a stun ends only when UpdateStun brings the count back to zero.
    /// </summary>
    public bool Stunned
    {
        get { return StunCount > 0; }
    }
    /// <summary>
    /// Changed only in UpdateStun and kept between 0 and 100 there.
    /// </summary>
    protected int StunCount = 0;
    protected int RushCount = 0;
    protected int DazeCount = 0;

    /// <summary>
    /// An entity on the player team that has an AI component assigned counts as AI-driven, not
    /// player-controlled.
    /// </summary>
    public bool PlayerControlled
    {
        get { return OnPlayerTeam && CombatChallengeAI == null; }
    }

    /// <summary>
    /// A ProtectBuff counts only while the entity that applied it is alive. Each read builds a
    /// fresh buff list.
    /// </summary>
    public bool IsProtected
    {
        get
        {
            foreach (var buff in this.GetBuffs())
            {
                if (buff is ProtectBuff)
                {
                    if ((buff as ProtectBuff).AppliedBy.IsAlive)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public bool CanCounterDisarm { get; set; }

    /// <summary>
    /// Looks up the ability named by AttackSkill on every access, so changing AttackSkill at
    /// runtime takes effect at once.
    /// </summary>
    public virtual Ability AttackAblity
    {
        get
        {
            return InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(AttackSkill);
        }
    }
    [Header("Attack Settings")]
    public string AttackSkill = "ATTACK";
    #region Component References

    [Header("Component References")]
    public CombatChallengeAI CombatChallengeAI;
    /// <summary>
    /// PlaySpellCastEffect and Update do nothing unless this is set and IsStarted is true.
    /// </summary>
    public UpdatedCombatChallenge Challenge;

    #endregion
    /// <summary>
    /// The inspector slider limits this probability to the 0 to 1 range.
    /// </summary>
    [Range(0f, 1f)]
    public float getAttackedProbability = 1f;
    /// <summary>
    /// Returns Stunned, which comes from StunCount, not from the isStunned field.
    /// </summary>
    public bool IsStunned
    {
        get { return Stunned; }
    }
    public bool IsDazed
    {
        get { return isDazed; }
    }
    public bool IsRushed
    {
        get { return isRushed; }
    }

    public bool IsRaged
    {
        get { return isRaged; }
        set { isRaged = value; }
    }

    public bool IsSilenced
    {
        get { return isSilenced; }
    }
    /// <summary>
    /// Set to 0 when TakeDamage brings health to zero.
    /// </summary>
    public int ActionsLeft = 1;

    // Sound handler 
    [Header("Sound Settings")]
    private bool _useHitSoundForAllHits = true;

    /// <summary>
    /// Counts extra turns of silence. Starting from the initial 1, ActivateSilence(3) makes it 3.
    /// Each StartOfTurn's DeactivateSilence lowers it to 2, 1 and 0, and the fourth call, finding
    /// 0, clears the silence. After a clear it stays 0, so a later ActivateSilence(1) leaves it at
    /// 0 and the next StartOfTurn clears at once.
    /// </summary>
    protected int SilenceCount = 1;
    /// <summary>
    /// Crossfade used by the idle, run, jump and attack-to-idle defaults.
    /// </summary>
    public const float DEFAULT_CROSSFADE = 0.1f;
    public enum EntityAnimation { IDLE, RUN, JUMP }
    /// <summary>
    /// Set to RUN, JUMP or IDLE by the play methods. PlayJumpAnimation reads it to pick its
    /// sequence.
    /// </summary>
    protected EntityAnimation currentAnimationState;
    protected EntityAnimation currentState;
    /// <summary>
    /// Persistent status visuals. The Activate methods create them, and the matching Deactivate
    /// methods and DestroyAllEffects destroy them and set the field back to null.
    /// </summary>
    private GameObject silencedEffect;
    private GameObject dazeEffect;
    private GameObject rushEffect;
    protected bool usedSignatureSkill = false;
    /// <summary>
    /// One-shot flags set from outside. The damage animation methods clear them only when they
    /// actually play the heavy hit.
    /// </summary>
    protected bool hitByBurst = false;
    protected bool criticalHit = false;
    /// <summary>
    /// The combat events are static, so every enabled entity receives every event and the handlers
    /// filter by entity. The observer subscription is made only if the observer exists when this
    /// entity is enabled.
    /// </summary>
    private void OnEnable()
    {
        if (InstancedMonoBehaviour<ChallengeObserver>.Instance != null)
        {
            InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended += Instance_Ended;
        }
        UpdatedCombatChallenge.onAttack += this.HandleonAttackSound;
        UpdatedCombatChallenge.onKilled += this.HandleonKilledSound;
        UpdatedCombatChallenge.onHit += this.HandleonHit;
    }

    /// <summary>
    /// Mirrors OnEnable, so disabled entities stop playing sounds and the static events do not keep
    /// references to them.
    /// </summary>
    private void OnDisable()
    {
        if (InstancedMonoBehaviour<ChallengeObserver>.Instance != null)
        {
            InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended -= Instance_Ended;
        }
        UpdatedCombatChallenge.onAttack -= this.HandleonAttackSound;
        UpdatedCombatChallenge.onKilled -= this.HandleonKilledSound;
        UpdatedCombatChallenge.onHit -= this.HandleonHit;
    }

    /// <summary>
    /// Repeats the unsubscribes. Removing a delegate that is not subscribed does nothing in C#, so
    /// running after OnDisable causes no harm.
    /// </summary>
    private void OnDestroy()
    {
        if (InstancedMonoBehaviour<ChallengeObserver>.Instance != null)
        {
            InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended -= Instance_Ended;
        }
        UpdatedCombatChallenge.onAttack -= this.HandleonAttackSound;
        UpdatedCombatChallenge.onKilled -= this.HandleonKilledSound;
        UpdatedCombatChallenge.onHit -= this.HandleonHit;
    }

    /// <summary>
    /// Priority is defending over critical over normal. A defending entity always gets the
    /// defending sound, even on a critical hit.
    /// </summary>
    private void HandleonHit(UpdatedCombatChallengeEntity entity, bool isCrit, bool blocked)
    {
        if (this != entity)
        {
            return;
        }
        if (IsDefending)
        {
            TryPlaySound(OnGettingHitWhileDefendingSound);
        }
        else if (isCrit)
        {
            TryPlaySound(OnGettingCriticalHitSound);
        }
        else
        {
            TryPlaySound(OnGettingHitSound);
        }
    }
    /// <summary>
    /// Plays the kill sound only for the entity named in the event.
    /// </summary>
    private void HandleonKilledSound(UpdatedCombatChallengeEntity entity, bool isCrit, bool blocked)
    {
        if (this != entity)
        {
            return;
        }
        TryPlaySound(OnKilledSound);
    }

    /// <summary>
    /// Chooses the critical or normal attack sound for the attacker named in the event.
    /// </summary>
    private void HandleonAttackSound(UpdatedCombatChallengeEntity entity, bool isCrit, bool blocked)
    {
        if (this != entity)
        {
            return;
        }
        if (isCrit)
        {
            TryPlaySound(OnCriticalAttackSound);
        }
        else
        {
            TryPlaySound(OnAttackSound);
        }
    }

    /// <summary>
    /// Seeds WantedForward with the current facing so Update does not turn the entity before any
    /// look call. It hides the target indicator and run particles until ChallengeStarted.
    /// Enumerating a Transform yields only direct children, so a deeper Animation is not found.
    /// </summary>
    protected virtual void Start()
    {
        _transform = transform;

        WantedForward = _transform.forward;

        if (targetIndicator != null)
        {
            targetIndicator.SetActive(false);
        }

        if (runParticles == null && feetSocket != null)
        {
            runParticles = feetSocket.GetComponentInChildren<ParticleSystem>();
        }

        if (runParticles != null)
        {
            runParticles.gameObject.SetActive(false);
        }

        if (Animation == null)
        {
            foreach (Transform child in _transform)
            {
                var anim = child.GetComponent<Animation>();
                if (anim != null)
                {
                    animation = anim;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When the observed challenge ends, the status visuals and the aura are removed. The status
    /// flags are left as they are.
    /// </summary>
    protected virtual void Instance_Ended(Challenge challenge, ChallengeOutcome challengeOutcome)
    {
        DestroyAllEffects();
        HideAura();
    }

    /// <summary>
    /// Compares team sides only, so an entity is friendly to itself.
    /// </summary>
    public bool IsFriendly(UpdatedCombatChallengeEntity target)
    {
        return OnPlayerTeam == target.OnPlayerTeam;
    }

    /// <summary>
    /// Returns the first ProtectBuff whether or not its protector is alive, or null when there is
    /// none.
    /// </summary>
    public ProtectBuff GetProtection()
    {
        return (ProtectBuff)this.GetBuffs().Find(x => x is ProtectBuff);
    }

    /// <summary>
    /// Sets the rushed flag and, if requested, creates one rush effect parented to this transform
    /// so it follows movement. The flag and the effect are the only state this method changes, and
    /// an existing effect is never duplicated.
    /// </summary>
    public virtual void ActivateRush(int rushSpeed, int rushTurnCount = 1, bool showEffect = true)
    {
        isRushed = true;
        if (showEffect && rushEffect == null && InstancedMonoBehaviour<AbilityData>.Instance.RushedEffect != null)
        {
            Vector3 centerPos = _transform.position;
            rushEffect = GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.RushedEffect) as GameObject;
            rushEffect.transform.parent = _transform;
            rushEffect.transform.position = centerPos;
        }
    }

    /// <summary>
    /// Clears the flag and destroys the effect.
    /// </summary>
    public void DeactivateRush(bool forceDeactivate = false)
    {
        isRushed = false;
        if (rushEffect != null)
        {
            Destroy(rushEffect);
            rushEffect = null;
        }
    }

    /// <summary>
    /// Sets the dazed flag even when no visual is shown. With showEffect it spawns a short target
    /// effect at Center that is destroyed after 2 seconds. After 2 seconds it then adds the
    /// persistent dazed effect, tilted 90 degrees about X and parented to this entity.
    /// </summary>
    public void ActivateDaze(int dazeSpeed, int dazeCount = 1, bool showEffect = false)
    {
        isDazed = true;
        if (showEffect && InstancedMonoBehaviour<AbilityData>.Instance != null && InstancedMonoBehaviour<AbilityData>.Instance.Daze_TargetEffect != null)
        {
            // Captured at call time, so the delayed effect appears where Center was, even if the
            // entity has moved by then.
            Vector3 centerPos = this.Center.transform.position;
            GameObject.Destroy(GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Daze_TargetEffect,
                Center.transform.position, _transform.rotation), 2);
            LAHelpers.ExecuteIn(2f,
            () =>
            {
                // Checked again inside the delayed callback because a second daze within those 2
                // seconds would otherwise create a duplicate.
                if (dazeEffect == null && InstancedMonoBehaviour<AbilityData>.Instance.Dazed_Effect)
                {
                    dazeEffect = GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Dazed_Effect, centerPos, _transform.rotation) as GameObject;
                    dazeEffect.transform.Rotate(90, 0, 0);
                    dazeEffect.transform.parent = this._transform;
                    dazeEffect.transform.position = centerPos;
                }
            });

        }
    }

    /// <summary>
    /// Clears the flag and destroys the persistent dazed effect.
    /// </summary>
    public void DeactivateDaze(bool forceDeactivate = false)
    {
        isDazed = false;

        if (dazeEffect != null)
        {
            Destroy(dazeEffect);
            dazeEffect = null;
        }
    }

    /// <summary>
    /// Adds silenceTurnCount minus one to SilenceCount, so the default of 1 leaves the count
    /// unchanged. The visual follows the daze pattern: a target effect for 2 seconds, then a
    /// persistent marker.
    /// </summary>
    public void ActivateSilence(int silenceTurnCount = 1, bool showEffects = false)
    {
        Debug.Log(Name + " Silenced for TurnCount: " + silenceTurnCount);
        SilenceCount += silenceTurnCount - 1;
        isSilenced = true;
        if (showEffects && InstancedMonoBehaviour<AbilityData>.Instance.Silence_TargetEffect != null)
        {
            Vector3 silenceEffectPos = Center.transform.position;
            // The marker goes 0.3 units along this entity's up axis above the stun effect when
            // there is one, and at Center otherwise. The target effect always spawns at Center.
            if (stunEffect != null)
            {
                silenceEffectPos = (stunEffect.transform.position + (_transform.up * 0.3f));
            }
            GameObject.Destroy(GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.Silence_TargetEffect,
                Center.transform.position, _transform.rotation), 2);

            LAHelpers.ExecuteIn(2f,
                () =>
                {
                    if (silencedEffect == null && InstancedMonoBehaviour<AbilityData>.Instance.SilencedEffect != null)
                    {
                        // The marker is not parented, so it stays where it spawned if the entity
                        // moves.
                        silencedEffect = GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.SilencedEffect, silenceEffectPos, Quaternion.identity) as GameObject;
                    }
                });
        }
    }

    /// <summary>
    /// Without force, a positive count is only decremented and the silence stays. It is cleared
    /// when the count is already 0 or when forceDeactivate is true.
    /// </summary>
    public void DeactivateSilence(bool forceDeactivate = false)
    {
        if (SilenceCount > 0 && !forceDeactivate)
        {
            SilenceCount--;
        }
        else
        {
            SilenceCount = 0;
            isSilenced = false;
            if (silencedEffect != null)
            {
                Destroy(silencedEffect);
                silencedEffect = null;
            }
        }
    }

    /// <summary>
    /// UpdateStun(-100) clamps StunCount to 0, clearing any stun carried over. It also shows the
    /// run particles that Start hid, hides the target indicator and resets the signature skill
    /// flag.
    /// </summary>
    public void ChallengeStarted(bool isRestart)
    {
        UpdateStun(-100);
        if (runParticles != null)
        {
            runParticles.gameObject.SetActive(true);
        }
        if (targetIndicator != null)
        {
            targetIndicator.SetActive(false);
        }

        usedSignatureSkill = false;
    }

    /// <summary>
    /// After one second it registers a permanent debug text for this entity, with Action as its
    /// update callback.
    /// </summary>
    IEnumerator WaitForChallengeSetup()
    {
        yield return new WaitForSeconds(1.0f);

        InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayPermanentDebugText(this, string.Empty, Color.red, new Vector3(0.1f, -0.1f), Action, 0.5f);
    }

    /// <summary>
    /// Builds one line per clip that is playing, giving its name, normalized time and normalized
    /// speed to one decimal, for example "Idle 0.4 1.0".
    /// </summary>
    void Action(PermanentDebugDamageText permanentDebugDamageText)
    {
        string textString = string.Empty;
        foreach (AnimationState state in Animation)
        {
            if (Animation.IsPlaying(state.clip.name))
            {
                textString += string.Format("{0} {1} {2}\n", state.clip.name, state.normalizedTime.ToString("F1"),
                    state.normalizedSpeed.ToString("F1"));
            }
        }

        permanentDebugDamageText.GetComponent<DamageText>().Text.text = textString;
    }

    /// <summary>
    /// Follows a Transform, so the goal is read again every frame and a moving target is tracked.
    /// It faces the target once, and after that only Update's turning applies. The move sound
    /// repeats every 1.1 times the length of its first clip, for example every 2.2 seconds for a
    /// 2-second clip, or every second if there is no clip.
    /// </summary>
    public virtual IEnumerator RunTo(Transform t, float speed, float offset = 0, bool displayMovingParticles = true, string moveType = "")
    {
        PlayRunAnimation(false, 0.1f);
        LookAtPoint(t.transform.position);

        float moveSoundPlayInterval = 1f;
        float moveSoundtimer = 0;
        TryPlaySound(OnStartRunSound);
        TryPlaySound(OnMoveSound);
        if (OnMoveSound != null && OnMoveSound.sClips.Count > 0)
        {
            AudioClip clip = (AudioClip)OnMoveSound.sClips[0];
            moveSoundPlayInterval = clip.length * 1.1f;
        }
        while (true)
        {

            float d = Vector3.Distance(_transform.position, TargetPosition(t.position, offset));

            // Arrival within 0.1 units ends the loop without snapping, so the final position can
            // be up to 0.1 units off the goal.
            if (d <= 0.1f)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }
                break;
            }

            Vector3 dir = TargetPosition(t.position, offset) - _transform.position;
            // When this frame's step would reach or pass the goal, the entity snaps to it. This
            // keeps MoveTowards from stopping just short of the goal.
            if (dir.magnitude <= speed * Time.deltaTime)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }
                _transform.position = TargetPosition(t.position, offset);
                break;
            }
            if (RunParticles)
            {
                RunParticles.enableEmission = true;
            }
            Vector3 newPos = Vector3.MoveTowards(_transform.position, TargetPosition(t.position, offset), Time.deltaTime * speed);

            _transform.position = newPos;
            moveSoundtimer += Time.deltaTime;
            if (moveSoundtimer >= moveSoundPlayInterval)
            {
                TryPlaySound(OnMoveSound);
                moveSoundtimer = 0f;
            }
            // Each loop pass moves one step of speed times deltaTime and then waits until the end
            // of the frame.
            yield return new WaitForEndOfFrame();
        }
        PlayIdleAnimation(true, false, 0.1f);
    }


    /// <summary>
    /// Same movement as the Transform overload, but toward a fixed world point.
    /// </summary>
    public virtual IEnumerator RunTo(Vector3 t, float speed, float offset = 0, bool displayMovingParticles = true, string moveType = "")
    {
        PlayRunAnimation(false, 0.1f);

        LookAtPoint(t);
        float moveSoundPlayInterval = 1f;
        float moveSoundtimer = 0;
        TryPlaySound(OnStartRunSound);
        TryPlaySound(OnMoveSound);
        if (OnMoveSound != null && OnMoveSound.sClips.Count > 0)
        {
            AudioClip clip = (AudioClip)OnMoveSound.sClips[0];
            moveSoundPlayInterval = clip.length * 1.1f;
        }
        while (true)
        {

            float d = Vector3.Distance(_transform.position, TargetPosition(t, offset));

            if (d <= 0.1f)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }
                break;
            }

            Vector3 dir = TargetPosition(t, offset) - _transform.position;
            if (dir.magnitude <= speed * Time.deltaTime)
            {
                if (RunParticles)
                {
                    RunParticles.enableEmission = false;
                }
                _transform.position = TargetPosition(t, offset);
                break;
            }
            if (RunParticles)
            {
                RunParticles.enableEmission = true;
            }
            Vector3 newPos = Vector3.MoveTowards(_transform.position, TargetPosition(t, offset), Time.deltaTime * speed);

            _transform.position = newPos;
            moveSoundtimer += Time.deltaTime;
            if (moveSoundtimer >= moveSoundPlayInterval)
            {
                TryPlaySound(OnMoveSound);
                moveSoundtimer = 0f;
            }
            yield return new WaitForEndOfFrame();
        }
        PlayIdleAnimation(true, false, 0.1f);
    }

    /// <summary>
    /// Frame-by-frame move with the jump animation and no sounds or particles. It snaps to the goal
    /// within 0.1 units and then plays the context idle.
    /// </summary>
    public virtual IEnumerator JumpToPoint(Vector3 t, float speed, float offset = 0, bool displayMovingParticles = true, string moveType = "")
    {
        PlayJumpAnimation(false, 0.1f);


        while (true)
        {
            float d = Vector3.Distance(_transform.position, TargetPosition(t, offset));

            if (d <= 0.1f)
            {
                _transform.position = TargetPosition(t, offset);
                break;
            }

            Vector3 newPos = Vector3.MoveTowards(_transform.position, TargetPosition(t, offset), Time.deltaTime * speed);

            _transform.position = newPos;
            yield return new WaitForEndOfFrame();
        }
        PlayIdleAnimation(true, false, 0.1f);
    }

    /// <summary>
    /// Point offset units from the target along the line back toward the entity's current position.
    /// With the target at (0,0,0), the entity at (5,0,0) and offset 1, the result is (1,0,0). When
    /// the entity is on the target, the normalized direction is zero and the result is the target
    /// itself.
    /// </summary>
    protected Vector3 TargetPosition(Vector3 targetPos, float offset)
    {
        return targetPos + (_transform.position - targetPos).normalized * offset;
    }

    #region Animation Management

    /// <summary>
    /// Turns the forward vector toward WantedForward by at most 5 units per second. Outside a
    /// started challenge, facing changes only through LookAtPoint.
    /// </summary>
    protected virtual void Update()
    {
        if (Challenge != null && Challenge.IsStarted)
            _transform.forward = Vector3.MoveTowards(_transform.forward, WantedForward, Time.deltaTime * 5);
    }

    /// <summary>
    /// With a prefix "A_", an affix "_B" and the name "Idle", it tries "A_Idle_B", then "A_Idle",
    /// then "Idle". The Animation indexer gives null for a missing name, so this can return null.
    /// </summary>
    public virtual AnimationState GetAnimation(string anim)
    {
        if (AnimationPrefix == string.Empty && AnimationAffix == string.Empty)
        {
            return Animation[anim];
        }

        if (Animation[AnimationPrefix + anim + AnimationAffix])
        {
            return Animation[AnimationPrefix + anim + AnimationAffix];
        }

        if (Animation[AnimationPrefix + anim])
        {
            return Animation[AnimationPrefix + anim];
        }

        return Animation[anim];
    }

    /// <summary>
    /// A missing animation gives length 0. Callers that wait on the length then continue at once.
    /// </summary>
    public virtual float GetAnimationLength(string anim)
    {
        AnimationState animationState = GetAnimation(anim);
        if (animationState != null)
        {
            return animationState.length;
        }
        return 0f;
    }

    /// <summary>
    /// The context-sensitive order is: dead plays death, stunned plays the stunned clip if one
    /// exists, defending plays the defensive stance, health below critHP plays the critical idle,
    /// and anything else plays the plain idle. Only the two plain idle paths reach the last line,
    /// so currentAnimationState becomes IDLE only for them.
    /// </summary>
    public virtual void PlayIdleAnimation(bool contextSensitive = true, bool queue = false, float crossFade = DEFAULT_CROSSFADE, bool randomStart = false, PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
    {
        if (contextSensitive)
        {
            if (!IsAlive)
            {
                if (Name.Contains("Eye Bat") && FeetSocket != null)
                {
                    FeetSocket.SetActive(false);
                }
                if (StunEffect != null)
                {
                    StunEffect.SetActive(false);
                }
                // The death clip is rewound to time 0 with speed 1, so it always plays from the
                // start, even when replayed.
                AnimationState deathState = GetAnimation(AnimationData.GetDeath());
                if (deathState != null)
                {
                    deathState.time = 0f;
                    deathState.normalizedSpeed = 1;
                }
                PlayAnimation(AnimationData.GetDeath(),
                    queue, crossFade, randomStart);
                return;
            }
            if (Stunned)
            {
                Debug.Log(gameObject.name + " Idle animation  stunned:" + Stunned);
                if (GetAnimation(AnimationData.GetStunned()) != null)
                {
                    PlayAnimation(AnimationData.GetStunned(),
                        queue, crossFade, randomStart);
                    return;
                }
            }
            if (IsDefending && GetAnimation(AnimationData.GetDefensiveStance()))
            {
                PlayAnimation(AnimationData.GetDefensiveStance(), queue, crossFade, randomStart);
                return;
            }
            if (HealthInPercent < critHP)
            {
                Debug.Log("Critical Idle animation name: " + AnimationData.GetIdleCritical());
                if (GetAnimation(AnimationData.GetIdleCritical()))
                {
                    Debug.Log("Playing Idle Critical animation for : " + Name);

                    PlayAnimation(AnimationData.GetIdleCritical(), queue, crossFade, randomStart);
                    return;
                }
            }
            PlayAnimation(AnimationData.GetIdle(), queue, crossFade, randomStart);
        }
        else
        {
            PlayAnimation(AnimationData.GetIdle(), queue, crossFade, randomStart);
        }
        currentAnimationState = EntityAnimation.IDLE;
    }

    /// <summary>
    /// Returns the resolved clip name, prefix and affix included, so a caller can wait on that
    /// exact state. If the clip is missing, nothing plays and the base idle name is returned.
    /// </summary>
    public virtual string PlayAttackAnimation1(bool queue = false, float crossFade = 0)
    {
        if (GetAnimation(AnimationData.GetAttack1()) == null)
        {
            return AnimationData.GetIdle();
        }
        PlayAnimation(AnimationData.GetAttack1(), queue, crossFade);
        return GetAnimation(AnimationData.GetAttack1()).name;
    }

    /// <summary>
    /// Same scheme as PlayAttackAnimation1 for the second attack clip.
    /// </summary>
    public virtual string PlayAttackAnimation2(bool queue = false, float crossFade = 0)
    {
        if (GetAnimation(AnimationData.GetAttack2()) == null)
        {
            return AnimationData.GetIdle();
        }
        PlayAnimation(AnimationData.GetAttack2(), queue, crossFade);
        return GetAnimation(AnimationData.GetAttack2()).name;
    }

    /// <summary>
    /// Same scheme as PlayAttackAnimation1 for the third attack clip.
    /// </summary>
    public virtual string PlayAttackAnimation3(bool queue = false, float crossFade = 0)
    {
        if (GetAnimation(AnimationData.GetAttack3()) == null)
        {
            return AnimationData.GetIdle();
        }
        PlayAnimation(AnimationData.GetAttack3(), queue, crossFade);
        return GetAnimation(AnimationData.GetAttack3()).name;
    }

    public virtual void AttackFinished()
    {

    }

    /// <summary>
    /// Plays the first attack-to-idle transition and then the Idle animation, passing the same
    /// queue and crossfade settings to both calls.
    /// </summary>
    public virtual void PlayAttackToIdle1(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
    {
        PlayAnimation(AnimationData.GetAttackToIdle1(), queue, crossFade);
        PlayAnimation(AnimationData.Idle, queue, crossFade);
    }

    public virtual void PlayAttackToIdle2(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
    {
        PlayAnimation(AnimationData.GetAttackToIdle2(), queue, crossFade);
        PlayAnimation(AnimationData.Idle, queue, crossFade);
    }

    public virtual void PlayAttackToIdle3(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
    {
        PlayAnimation(AnimationData.GetAttackToIdle3(), queue, crossFade);
        PlayAnimation(AnimationData.Idle, queue, crossFade);
    }

    /// <summary>
    /// Records RUN, so a later PlayJumpAnimation takes its non-idle branch.
    /// </summary>
    public virtual void PlayRunAnimation(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
    {
        PlayAnimation(AnimationData.GetRun(), queue, crossFade);
        currentAnimationState = EntityAnimation.RUN;
    }

    /// <summary>
    /// Set before a damage animation to ask for the heavy hit. The damage methods clear it once the
    /// heavy hit plays.
    /// </summary>
    public void sethitByBurst(bool value)
    {
        this.hitByBurst = value;
    }

    public bool gethitByBurst()
    {
        return this.hitByBurst;
    }

    /// <summary>
    /// Same one-shot role as hitByBurst, checked after it.
    /// </summary>
    public void setcriticalHit(bool value)
    {
        this.criticalHit = value;
    }

    public bool getcriticalHit()
    {
        return this.criticalHit;
    }

    /// <summary>
    /// Stops every clip first. While alive, a burst hit with a heavy clip plays the heavy hit.
    /// Otherwise, damage of at least half the maximum (integer division, so MaxHealth 101 needs 50)
    /// or a critical hit plays the heavy hit. Otherwise the light hit plays, and a randomized idle
    /// is queued after it. The heavy check uses the Animation indexer directly, without prefix or
    /// affix.
    /// </summary>
    public virtual void PlayDamageTakenAnimation(int damage)
    {
        Animation.Stop();

        if (IsAlive)
        {
            var condition = damage >= MaxHealth / 2;
            Debug.Log("damage condition : " + condition + " critical hit : " + this.criticalHit);
            if (hitByBurst && Animation[AnimationData.GetHeavyHit()] != null)
            {
                PlayAnimation(AnimationData.GetHeavyHit());
                this.hitByBurst = false;
            }
            else if ((damage >= MaxHealth / 2 || this.criticalHit) && Animation[AnimationData.GetHeavyHit()] != null)
            {
                Debug.Log("test play heavyhit");
                PlayAnimation(AnimationData.GetHeavyHit());
                this.criticalHit = false;
            }
            else
            {
                PlayAnimation(AnimationData.GetLightHit());
            }
            PlayIdleAnimation(true, true, 0.1f, true);
        }
        else
        {
            PlayIdleAnimation(true, false, 0.1f);
        }
    }

    /// <summary>
    /// Plays taking damage animation and turns towards given position.
    /// </summary>
    /// <param name="damage">Damage.</param>
    /// <param name="turnTowards">Position to be used for turning</param>
    public virtual void PlayDamageTakenAnimationAndTurnTowards(int damage, Vector3 turnTowards)
    {
        Animation.Stop();

        if (IsAlive)
        {
            var condition = damage >= MaxHealth / 2;
            Debug.Log("damage condition : " + condition + " critical hit : " + this.criticalHit);
            if (hitByBurst && Animation[AnimationData.GetHeavyHit()] != null)
            {
                Debug.Log("Damage : " + damage);
                this.hitByBurst = false;
                PlayAnimation(AnimationData.GetHeavyHit());
                float animLength = Animation[AnimationData.GetHeavyHit()].length;
                if (IsPetrified == false)
                {
                    LookAtPointSmooth(turnTowards);
                }
                PlayIdleAnimation(true, true, 0.1f, true);
            }
            else if (damage >= MaxHealth / 2 || this.criticalHit)
            {
                if (Animation[AnimationData.GetHeavyHit()] != null)
                {
                    Debug.Log("test play heavyhit");
                    this.criticalHit = false;
                    PlayAnimation(AnimationData.GetHeavyHit());
                    float animLength = Animation[AnimationData.GetHeavyHit()].length;
                    if (IsPetrified == false)
                    {
                        LookAtPointSmooth(turnTowards);
                    }
                    PlayIdleAnimation(true, true, 0.1f, true);
                    return;
                }
            }
            if (GetAnimation(this.AnimationData.GetLightHit()) != null)
            {
                Debug.Log("Damage : " + damage);
                PlayAnimation(AnimationData.GetLightHit());
                float animLength = GetAnimationLength(AnimationData.GetLightHit());
                if (IsPetrified == false)
                {
                    LAHelpers.ExecuteIn(animLength * 0.95f, () =>
                    {
                        if (IsAlive)
                        {
                            LookAtPointSmooth(turnTowards);
                        }
                    });
                }
                PlayIdleAnimation(true, true, 0.1f, true);
            }
            else
            {
                if (IsAlive && IsPetrified == false)
                {
                    LookAtPointSmooth(turnTowards);
                }
                PlayIdleAnimation(true, true, 0.1f, true);
            }
        }
        else
        {
            PlayIdleAnimation(true, false, 0.1f);
        }
    }

    /// <summary>
    /// If the last recorded state was IDLE, it plays the withdraw-to-idle clip and queues the
    /// withdraw. Otherwise it plays withdraw directly with the given settings.
    /// </summary>
    public virtual void PlayJumpAnimation(bool queue = false, float crossFade = DEFAULT_CROSSFADE)
    {
        Animation.Stop();

        if (currentAnimationState == EntityAnimation.IDLE)
        {
            Animation.Stop();
            PlayAnimation(AnimationData.GetWithdrawToIdle(), false);
            PlayAnimation(AnimationData.GetWithdraw(), true);
        }
        else
        {
            PlayAnimation(AnimationData.GetWithdraw(), queue, crossFade);
        }
        currentAnimationState = EntityAnimation.JUMP;
    }

    /// <summary>
    /// Runs only if the stunning clip exists under its unmodified name. After it, a randomized idle
    /// is queued.
    /// </summary>
    public void PlayStunningAnimation()
    {
        string anim = GetStunningAnimation();

        if (Animation[anim] != null)
        {
            Animation.Stop();
            PlayAnimation(anim);
            PlayIdleAnimation(true, true, 0.1f, true);
        }
    }

    public virtual string GetStunningAnimation()
    {
        return AnimationData.GetStunning();
    }

    public virtual string GetBeingStunnedAnimation()
    {
        return AnimationData.GetBeingStunned();
    }

    /// <summary>
    /// Without its own clip it falls back to the damage animation with 0 damage. That gives the
    /// light hit unless the burst or critical flag is set.
    /// </summary>
    public void PlayBeingStunnedAnimation()
    {
        string anim = GetBeingStunnedAnimation();

        if (Animation[anim] != null)
        {
            Animation.Stop();
            PlayAnimation(anim);
            PlayIdleAnimation(true, true, 0.1f, true);
        }
        else
        {
            PlayDamageTakenAnimation(0);
        }
    }

    #endregion Animation Management

    /// <summary>
    /// Each end of turn removes one stun turn. On an entity that is not stunned this still reaches
    /// UpdateStun's else branch when a stun effect is assigned.
    /// </summary>
    public virtual void EndOfTurn()
    {
        UpdateStun(-1);
    }

    /// <summary>
    /// Counts down silence, resets the signature skill flag and plays a context idle with a random
    /// start time.
    /// </summary>
    public virtual void StartOfTurn()
    {
        if (IsSilenced)
        {
            DeactivateSilence(false);
        }
        usedSignatureSkill = false;
        PlayIdleAnimation(true, false, 0.1f, true);
    }

    /// <summary>
    /// Dead entities are ignored. A positive count gets one extra turn, because EndOfTurn also
    /// decrements in the turn the stun lands. UpdateStun(1) adds 2, so the first EndOfTurn leaves 1
    /// and the second clears it. Negative values subtract, and -100 always clears because of the
    /// clamp. Zero changes nothing but the visuals.
    /// </summary>
    public void UpdateStun(int turns, UpdatedCombatChallengeEntity stunnedBy = null, bool showEffect = true, Vector3 posToInstantiate = default(Vector3))
    {
        Debug.Log("Stun Updated for turns " + turns);
        if (!IsAlive)
        {
            return;  //can't stun dead
        }
        bool wasStunned = this.Stunned;

        if (turns >= 1)
        {
            turns++;
        }

        this.StunCount += turns;
        this.StunCount = Mathf.Clamp(this.StunCount, 0, 100);

        if (turns >= 1)
        {
            if (stunnedBy)
            {
                Vector3 holder;
                // The default argument is the zero vector, so passing the world origin is treated
                // as if no position were given.
                if (posToInstantiate != default(Vector3))
                {
                    holder = posToInstantiate;
                }
                else
                {
                    // The success particles spawn halfway between this entity's Center and the
                    // stunner.
                    holder = Vector3.Lerp(Center.transform.position, stunnedBy.transform.position, 0.5f);
                }
                GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.CenterSuccessfulStunParticles,
                holder, Quaternion.identity);
            }
            else
            {
                GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.CenterSuccessfulStunParticles,
                    Center.transform.position, Quaternion.identity);
            }
        }

        // Endurance refills to its full value exactly when a stun ends.
        if (!this.Stunned && wasStunned)
        {
            this.EntityStats.CurrentEndurance = this.EntityStats.Endurance;
        }

        // With no StunEffect assigned, the visuals and the idle refresh below are skipped. When
        // not stunned, or when showEffect is false, the effect is hidden and a context idle plays.
        if (StunEffect)
        {
            if (Stunned && showEffect)
            {
                StunEffect.SetActive(true);
                // The stunned burst spawns only on the change into stun and is destroyed after 3
                // seconds.
                if (!wasStunned)
                {
                    GameObject.Destroy(
                        GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.StunnedParticle,
                        Center.transform.position, Quaternion.identity),
                        3);
                }
            }
            else
            {
                StunEffect.SetActive(false);
                PlayIdleAnimation();
            }
        }
    }

    /// <summary>
    /// Current endurance is clamped between 0 and the maximum, so 3 minus 5 gives 0. The loss
    /// particle spawns at Center and is destroyed after 3 seconds.
    /// </summary>
    public void LoseEndurancePoint(int amount, bool playParticleEffect = true)
    {
        this.EntityStats.CurrentEndurance -= amount;
        this.EntityStats.CurrentEndurance = Mathf.Clamp(this.EntityStats.CurrentEndurance, 0, this.EntityStats.Endurance);

        GameObject.Destroy(
                        GameObject.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.EnduranceLossParticle,
                        Center.transform.position, Quaternion.identity),
                        3);
    }
    #region Animation Support Methods

    /// <summary>
    /// Resolves the name through GetAnimation and returns silently when it is missing. A positive
    /// crossfade uses CrossFade or CrossFadeQueued, and zero uses Play or PlayQueued. The resolved
    /// state's own name is passed so that prefixed variants play.
    /// </summary>
    public void PlayAnimation(string animName, bool queue = false, float crossfadeTime = 0.0f,
        bool randomizedStart = false, bool forceRestart = false,
        PlayMode mode = PlayMode.StopSameLayer, QueueMode queueMode = QueueMode.CompleteOthers)
    {
        AnimationState animationState = GetAnimation(animName);

        if (animationState == null)
        {
            return;
        }

        if (randomizedStart)
        {
            // The random start is set on the state found above, so a prefix or affix is honoured.
            animationState.normalizedTime = UnityEngine.Random.Range(0f, 1f);
        }

        if (crossfadeTime > 0f)
        {
            if (queue)
            {
                Animation.CrossFadeQueued(animationState.name, crossfadeTime, queueMode, mode);
            }
            else
            {
                Animation.CrossFade(animationState.name, crossfadeTime, mode);
            }
        }
        else
        {
            if (queue)
            {
                Animation.PlayQueued(animationState.name, queueMode, mode);
            }
            else
            {
                Animation.Play(animationState.name, mode);
            }
        }
    }

    #endregion Animation Support Methods

    /// <summary>
    /// Health is assigned before MaxHealth, so the MaxHealth setter clamps it. Passing (120, 100)
    /// leaves health at 100.
    /// </summary>
    public void ApplyHitpoints(int hitPoints, int maxHitPoints)
    {
        this.Health = hitPoints;
        this.MaxHealth = maxHitPoints;
    }

    /// <summary>
    /// Any stun is cleared before damage is applied. Health is clamped to the 0 to MaxHealth range,
    /// so a negative amount heals up to the maximum. On reaching zero it raises the side's quest
    /// counter, sets ActionsLeft to 0, removes buffs flagged RemoveOnDeath and destroys the status
    /// visuals.
    /// </summary>
    public virtual void TakeDamage(int reducedAmount)
    {
        if (Stunned)
        {
            UpdateStun(-100);  //unstun, uncharge
        }

        this.Health -= reducedAmount;
        this.Health = Mathf.Clamp(this.Health, 0, this.MaxHealth);

        if (Health <= 0)
        {
            // Track quest events
            if (OnPlayerTeam)
            {
                Quest.EventTracker.Increment(Quest.EventType.CharacterDeaths);
            }
            else
            {
                Quest.EventTracker.Increment(Quest.EventType.EnemiesKilled);
            }
            ActionsLeft = 0;
            Debug.Log("removing buffs");
            List<BaseBuff> buffs = this.GetBuffs();
            // Walks the snapshot list backwards, so removing a buff does not shift the indices
            // still to be visited.
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].RemoveOnDeath == true)
                {
                    buffs[i].Remove();
                }
            }
            DestroyAllEffects();
        }
    }

    /// <summary>
    /// Same as the other overload, except the stun is cleared only when shouldUnStun is true, so
    /// damage can land on a stunned entity without waking it.
    /// </summary>
    public virtual void TakeDamage(int reducedAmount, bool shouldUnStun)
    {
        if (Stunned && shouldUnStun)
        {
            UpdateStun(-100);  //unstun, uncharge
        }

        this.Health -= reducedAmount;
        this.Health = Mathf.Clamp(this.Health, 0, this.MaxHealth);

        if (Health <= 0)
        {
            // Track quest events
            if (OnPlayerTeam)
            {
                Quest.EventTracker.Increment(Quest.EventType.CharacterDeaths);
            }
            else
            {
                Quest.EventTracker.Increment(Quest.EventType.EnemiesKilled);
            }
            ActionsLeft = 0;
            Debug.Log("removing buffs");
            List<BaseBuff> buffs = this.GetBuffs();
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].RemoveOnDeath == true)
                {
                    buffs[i].Remove();
                }
            }
            DestroyAllEffects();
        }
    }

    /// <summary>
    /// Destroys only the silence, rush and daze visuals. The flags, the counters and stunEffect
    /// stay unchanged.
    /// </summary>
    private void DestroyAllEffects()
    {
        if (silencedEffect != null)
        {
            Destroy(silencedEffect);
            silencedEffect = null;
        }
        if (rushEffect != null)
        {
            Destroy(rushEffect);
            rushEffect = null;
        }
        if (dazeEffect != null)
        {
            Destroy(dazeEffect);
            dazeEffect = null;
        }
    }

    /// <summary>
    /// Healing also clears any stun. Health is clamped to the 0 to MaxHealth range.
    /// </summary>
    public virtual void HealDamage(int healAmount)
    {
        if (Stunned)
        {
            UpdateStun(-100);  //unstun, uncharge
        }

        this.Health += healAmount;
        this.Health = Mathf.Clamp(this.Health, 0, this.MaxHealth);
    }

    public void BuffApplied(BaseBuff baseBuff)
    {

    }

    public void BuffRemoved(BaseBuff baseBuff)
    {

    }

    /// <summary>
    /// Same assignment order as ApplyHitpoints, so health is clamped to the loaded maximum, and
    /// then the stats load from the same character.
    /// </summary>
    public void LoadFromTeamMember(PlayerCharacter teamChar)
    {
        this.Health = teamChar.Hitpoints;
        this.MaxHealth = teamChar.MaxHitpoints;
        this.EntityStats.LoadFromTeamMember(teamChar);
    }

    /// <summary>
    /// Notifies every buff component on this GameObject.
    /// </summary>
    public virtual void MovingToAttack()
    {
        // Send OwnerMovingToAttack to all buffs.
        BaseBuff[] buffs = GetComponents<BaseBuff>();
        foreach (BaseBuff buff in buffs)
        {
            buff.OwnerMovingToAttack();
        }
    }

    /// <summary>
    /// Counterpart of MovingToAttack, called on each buff component.
    /// </summary>
    public virtual void ReturnedFromAttack()
    {
        // Send OwnerReturnedFromAttack to all buffs.
        BaseBuff[] buffs = GetComponents<BaseBuff>();
        foreach (BaseBuff buff in buffs)
        {
            buff.OwnerReturnedFromAttack();
        }
    }

    /// <summary>
    /// Returns a new list, so callers may remove buffs while iterating it, as TakeDamage does.
    /// </summary>
    public List<BaseBuff> GetBuffs()
    {
        return new List<BaseBuff>(GetComponents<BaseBuff>());
    }

    /// <summary>
    /// Returns the first component of that type, or null when there is none.
    /// </summary>
    public T GetBuff<T>() where T : BaseBuff
    {
        return GetComponent<T>();
    }

    /// <summary>
    /// Spawns the casting particles through LAHelpers with FeetSocket, a zero vector and a 0.75
    /// scale vector, and destroys the result after 3 seconds.
    /// </summary>
    public void DisplayCastingParticles()
    {
        if (CastingParticles != null)
        {
            GameObject.Destroy(LAHelpers.Instantiate(this, CastingParticles, FeetSocket,
                                    Vector3.zero, new Vector3(0.75f, 0.75f, 0.75f)), 3);
        }
    }

    /// <summary>
    /// Points closer than about 0.32 units (a squared distance below 0.1) are ignored. Height is
    /// flattened out, the entity faces the point at once, and WantedForward is updated so Update
    /// does not turn it back.
    /// </summary>
    public virtual void LookAtPoint(Vector3 position)
    {
        Vector3 targetPos = position - _transform.position;
        if (targetPos.sqrMagnitude < 0.1f)
        {
            return;
        }
        targetPos.y = 0;
        _transform.forward = targetPos.normalized;
        WantedForward = targetPos;
    }

    /// <summary>
    /// Only updates WantedForward, so the turn happens gradually in Update during a started
    /// challenge.
    /// </summary>
    public virtual void LookAtPointSmooth(Vector3 position)
    {
        Vector3 targetPos = position - _transform.position;
        if (targetPos.sqrMagnitude < 0.1f)
        {
            return;
        }
        targetPos.y = 0;
        WantedForward = targetPos;
    }

    /// <summary>
    /// Finds the team character with this entity's Name and rolls the weapon's spell damage. The
    /// integer Random.Range excludes the maximum, so min 2 and max 5 give 2, 3 or 4. Without a
    /// matching character or a weapon, it returns 0.
    /// </summary>
    public int GetSpellBonus()
    {
        int total = 0;
        PlayerCharacter member = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(this.Name);
        if (member)
        {
            var item = member.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.WEAPON);
            if (item != null)
            {
                return UnityEngine.Random.Range(item.ItemData.MinSpellDamage, item.ItemData.MaxSpellDamage);
            }
        }
        return total;
    }
    /// <summary>
    /// Same lookup and exclusive integer roll as GetSpellBonus, using the weapon's bonus damage
    /// range.
    /// </summary>
    public int GetDamageBonus()
    {
        int total = 0;
        PlayerCharacter member = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(this.Name);
        if (member)
        {
            var item = member.Equipment.GetEquippedItemForSlot(PlayerEquipSlot.WEAPON);
            if (item != null)
            {
                return UnityEngine.Random.Range(item.ItemData.MinBonusDamage, item.ItemData.MaxBonusDamage);
            }
        }
        return total;
    }
    /// <summary>
    /// Reading this string evaluates IsProtected and AttackAblity, which walk the buff components
    /// and query AbilityData.
    /// </summary>
    public override string ToString()
    {
        return string.Format(@"[UpdatedCombatChallengeEntity: HealthPercent={0}, Alive={1}, LocalizedName={2}, Stunned={3}, PlayerControlled={4}, IsProtected={5}, AttackAblity={6}, IsDazed={7}, IsRushed={8}, IsRaged={9}, IsSilenced={10}, HealthPercent={11}, Alive={12}, LocalizedName={13}, Stunned={14}, PlayerControlled={15}, IsProtected={16}, AttackAblity={17}, IsDazed={18}, IsRushed={19}, IsRaged={20}, IsSilenced={21}]", HealthInPercent, IsAlive, LocalizedName, Stunned, PlayerControlled, IsProtected, AttackAblity, IsDazed, IsRushed, IsRaged, IsSilenced, HealthInPercent, IsAlive, LocalizedName, Stunned, PlayerControlled, IsProtected, AttackAblity, IsDazed, IsRushed, IsRaged, IsSilenced);
    }
}
