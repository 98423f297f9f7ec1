/*
 * Adds a barricade phase to the start of a combat challenge. When a barricade is built, the
 * barricade entity joins the fight and stands in for the whole player side while
 * barricadeCombatRunning is set. The battle opens on an AI turn with the camera at a pre-fight
 * view. Each later player turn uses up one of 1, 2 or 3 rounds, set by barricade size. When the
 * rounds run out, the barricade is killed and removed, and the camera eases back. Enemy health or
 * endurance is then reset from the barricade's multipliers, and normal player turns begin.
 * EndChallenge restores the barricade to full strength.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdatedCombatChallengeCh4 : UpdatedCombatChallenge
{

    public Camera barricadePreFightCamera;
    Vector3 originalCamPos;
    Quaternion originalCamAngle;
    /// <summary>
    /// Set at start only when a handler reports a built barricade, and cleared by
    /// barricadeRoundsDone. It switches GetEntities to a barricade-only player side and gates the
    /// camera moves.
    /// </summary>
    bool barricadeCombatRunning;
    /// <summary>
    /// Remaining barricade rounds. PlayerTurnStarted decrements it before testing, so SMALL (1)
    /// ends on the first player turn: 1 becomes 0.
    /// </summary>
    public int barricadeCombatRound;
    public int barricadeCombatTotalRounds;
    public int barricadeTotalCombatEnemies;
    /// <summary>
    /// Seconds, measured by summed frame times, that barricadeRoundsDone spends returning the
    /// camera.
    /// </summary>
    public float transitionTimeBarricadeCamera = 1.8f;
    UpdatedCombatChallengeEntity_Barricade barricadeEntity;
    BarricadeHandler barricadeHandler;


    protected override void InternalStartChallenge(bool isRestart)
    {
        // Inactive children are included, so the barricade entity is still found while its
        // GameObject is disabled, as InitializeFinished and PlayerTurnStarted leave it.
        Component[] barricadeEntities = GetComponentsInChildren(typeof(UpdatedCombatChallengeEntity_Barricade), true);
        Component[] barricadeHandlers = GetComponentsInChildren(typeof(BarricadeHandler), true);
        // Only the first entity and the first handler found are used. If either is missing, the
        // fields keep whatever Start assigned.
        if (barricadeEntities != null && barricadeEntities.Length > 0 && barricadeHandlers != null && barricadeHandlers.Length > 0)
        {
            this.barricadeEntity = barricadeEntities[0] as UpdatedCombatChallengeEntity_Barricade;
            this.barricadeHandler = barricadeHandlers[0] as BarricadeHandler;

            // ensure current barricade loaded.
            barricadeHandler.loadBarricade();
            barricadeHandler.init();
        }
        // A handler found by Start still counts here even when this search found none.
        barricadeCombatRunning = barricadeHandler != null && barricadeHandler.hasBarricadeBuild();

        if (barricadeCombatRunning)
        {
            barricadeEntity.gameObject.SetActive(true);
        }

        base.InternalStartChallenge(isRestart);
    }

    /// <summary>
    /// GetComponentInChildren without an argument skips inactive children, so these can be null
    /// until InternalStartChallenge searches again with inactive objects included.
    /// </summary>
    void Start()
    {
        barricadeEntity = GetComponentInChildren<UpdatedCombatChallengeEntity_Barricade>();
        barricadeHandler = GetComponentInChildren<BarricadeHandler>();
    }


    /// <summary>
    /// Raised when the InternalStartChallenge coroutine is finished.
    /// </summary>
    /// <param name="isRestart"><c>True</c> if challenge is restarted; otherwise, <c>false</c>.</param>
    public override void InitializeFinished(bool isRestart)
    {
        Debug.Log("UpdatedCombatChallengeCh4.InitializeFinished");
        // check for barricade for fighting
        if (barricadeHandler && !barricadeHandler.hasBarricadeBuild())
        {
            if (barricadeEntity)
            {
                barricadeEntity.gameObject.SetActive(false);
            }
            CombatChallengeEntities.Remove(barricadeEntity);
            // With both counts at 0, the first PlayerTurnStarted takes the round to -1. That skips
            // the camera return and goes straight to the base player turn.
            barricadeCombatRound = barricadeCombatTotalRounds = 0;
        }
        else if (barricadeHandler && barricadeHandler.hasBarricadeBuild())
        {
            // get total number of rounds for barricade combat
            barricadeHandler.init();
            // A type that matches none of the three sizes leaves both round counts as they were.
            if (barricadeHandler.barricade.type == Barricade.BarricadeType.SMALL)
                barricadeCombatRound = barricadeCombatTotalRounds = 1;
            if (barricadeHandler.barricade.type == Barricade.BarricadeType.MEDIUM)
                barricadeCombatRound = barricadeCombatTotalRounds = 2;
            if (barricadeHandler.barricade.type == Barricade.BarricadeType.LARGE)
                barricadeCombatRound = barricadeCombatTotalRounds = 3;

            // apply buff on barricade
            BarricadeBuff bf = BaseBuff.ApplyBuff<BarricadeBuff>(this.barricadeEntity, this.barricadeEntity);
            bf.currentDuration = -1; // buff nomore. important due to entity heal times
            barricadeTotalCombatEnemies = 0;
            // Counts every enemy-side entity, dead ones included, because onlyAlive is false.
            foreach (var entity in GetEntities(false, false))
            {
                this.barricadeTotalCombatEnemies++;
            }
        }

        if (barricadeCombatRunning)
        {
            // setup camera for Barricade Combat
            this.originalCamPos = this.Camera.transform.position;
            this.originalCamAngle = this.Camera.transform.rotation;
            this.Camera.transform.position = barricadePreFightCamera.transform.position;
            this.Camera.transform.rotation = barricadePreFightCamera.transform.rotation;
        }

        // default->load: load party entity from profile. barricade combat: load from PV.
        CombatChallengeCharacterLoadSaveHelper.LoadCharacters(this, isRestart);

        InstancedMonoBehaviour<ChallengeGUI>.Instance.Initialize(this, this.EnabledGUIFeatures);
        InstancedMonoBehaviour<ChallengeObserver>.Instance.OnStarted(this);

        foreach (UpdatedCombatChallengeEntity entity in this.CombatChallengeEntities)
        {
            entity.PlayIdleAnimation(true);
        }

        this.IsStartedFinished = true;

        // handle turns
        if (barricadeCombatRunning)
        {
            // The barricade fight opens on the AI turn. The player turn that follows is what uses
            // up a round in PlayerTurnStarted.
            this.AITurnStarted();

        }
        else
        {
            this.StartCoroutine(this.PlayerTurnStarted());

            // The player side here comes from base.GetEntities, since barricadeCombatRunning is
            // false in this branch. Auras go only to entities without an AI controller.
            foreach (UpdatedCombatChallengeEntity entity in this.GetEntities(true, false))
            {
                if (entity.CombatChallengeAI == null)
                {
                    entity.ShowAura();
                }
            }
        }
    }

    /// <summary>
    /// The barricade is reactivated and refilled even though PlayerTurnStarted or
    /// EndBarricadeSequence deactivated and removed it. Only after that does the base end run.
    /// </summary>
    public override IEnumerator EndChallenge(ChallengeOutcome outcome)
    {
        if (barricadeEntity)
        {
            // heal everything at end to not repeat the barricade combat building time
            barricadeEntity.HealDamage(barricadeEntity.MaxHealth);
            barricadeEntity.EntityStats.CurrentEndurance = barricadeEntity.EntityStats.Endurance;
            barricadeEntity.gameObject.SetActive(true);
        }
        yield return this.StartCoroutine(base.EndChallenge(outcome));
        
    }
    protected override IEnumerator PlayerTurnStarted()
    {
        // Example with MEDIUM: the round starts at 2. The first call brings it to 1, so the
        // barricade acts again and the AI moves. The second brings it to 0, so teardown, camera
        // return and stuns run, then the base player turn starts.
        this.barricadeCombatRound--;
        if (this.barricadeCombatRound <= 0)
        {
            // hack-ish - player turn started rather meant combat + barricade combat started
            if (barricadeEntity)
            {
                // The barricade is removed from CombatChallengeEntities after being killed, so
                // later turn and entity loops no longer include it.
                barricadeEntity.TakeDamage(barricadeEntity.MaxHealth); // kill the barricade entity (even though it  will be shown as turn events though)
                barricadeEntity.gameObject.SetActive(false);
                this.CombatChallengeEntities.Remove(barricadeEntity);
            }

            // Negative counts from later turns, or from a fight without a barricade, skip this
            // block, so the camera return and stun pass happen at most once.
            if (barricadeCombatRound == 0) // only set up camera first round
            {
                // fix camera for exploration back for exploration
                yield return this.StartCoroutine(this.barricadeRoundsDone());
                // The GUI is set up again once barricadeRoundsDone has cleared
                // barricadeCombatRunning. By then this class's GetEntities reports the real party
                // rather than the barricade alone.
                InstancedMonoBehaviour<ChallengeGUI>.Instance.Initialize(this, EnabledGUIFeatures);

                foreach ( UpdatedCombatChallengeEntity enemy in GetEntities(false))
                {
                    // GetEntities(false) yields only living enemies. Those whose endurance is at
                    // or below zero get a two-turn stun, floating text and the stun idle
                    // animation.
                    if(enemy.EntityStats.CurrentEndurance <= 0)
                    {
                        InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(enemy, LocalizationData.GetData("Stunned") + " (" + 2 + ")", Color.green);
                        enemy.UpdateStun(2, null, true);
                        enemy.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers); // play stunanimation
                    }
                    
                }
            }

        }
        // While rounds remain the player's turn is skipped, the barricade gets its action back
        // (its sentry fires each round) and enemies act again; stuns are reapplied each round.
        if( barricadeCombatRound > 0)
        {
            barricadeEntity.ActionsLeft = 1;
            AITurnStarted();

            foreach (UpdatedCombatChallengeEntity enemy in GetEntities(false))
            {
                if (enemy.EntityStats.CurrentEndurance <= 0)
                {
                    InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(enemy, LocalizationData.GetData("Stunned") + " (" + 2 + ")", Color.green);
                    enemy.UpdateStun(2, null, true);
                    enemy.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers); // play stunanimation
                    
                }

            }
        }
        else
        {
            // The base player turn runs as its own coroutine and is not awaited, so this coroutine
            // ends at once.
            StartCoroutine(base.PlayerTurnStarted());
        }
        


    }
    /// <summary>
    /// Does the same teardown as the last barricade round in PlayerTurnStarted. It skips the enemy
    /// stun pass and leaves barricadeCombatRound unchanged.
    /// </summary>
    public IEnumerator EndBarricadeSequence()
    {

        if (barricadeEntity)
        {
            barricadeEntity.TakeDamage(barricadeEntity.MaxHealth); // kill the barricade entity (even though it  will be shown as turn events though)
            barricadeEntity.gameObject.SetActive(false);
            this.CombatChallengeEntities.Remove(barricadeEntity);
        }

        // fix camera for exploration back for exploration
        yield return this.StartCoroutine(this.barricadeRoundsDone());
        InstancedMonoBehaviour<ChallengeGUI>.Instance.Initialize(this, EnabledGUIFeatures);
    }
    /// <summary>
    /// Resets each enemy to a value derived from its maximum instead of keeping the value reached
    /// during the barricade rounds. Example for offensive mode with a sentry, sentry multiplier
    /// 0.1, base multiplier 0.25 and MaxHealth 100: 35 is subtracted, giving 65. Health 64 heals 1,
    /// and Health 70 takes 5. The int cast truncates, so 66.7 becomes 66.
    /// </summary>
    void fixEnemiesHPEnduranceRoundingErrors()
    {
        // Does nothing without a handler or when the mode or type is NONE.
        if (!barricadeHandler || barricadeHandler.barricade.mode == Barricade.BarricadeMode.NONE || barricadeHandler.barricade.type == Barricade.BarricadeType.NONE)
            return;
        // fix hp/endu rounding errors
        foreach (var it in this.GetEntities(false, false))
        {
            // This holds the amount to subtract, not a factor.
            float amountToSubtract = 0;
            if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.OFFENSIVE)
            {
                // One sentry or two both add the sentry share once.
                if(barricadeHandler.barricade.sentryLeft || barricadeHandler.barricade.sentryRight)
                    amountToSubtract += it.MaxHealth * barricadeHandler.barricade.getSentrySubtractionMultiplier();
                amountToSubtract += it.MaxHealth * barricadeHandler.barricade.getSubtractionMultiplier();
                int newHP = (int)(it.MaxHealth - amountToSubtract);
                if(newHP > it.Health)
                {
                    it.HealDamage(newHP - it.Health);
                }
                else
                {
                    it.TakeDamage(it.Health - newHP);
                }
            }
            else if (barricadeHandler.barricade.mode == Barricade.BarricadeMode.DEFENSIVE)
            {
                if (barricadeHandler.barricade.sentryLeft || barricadeHandler.barricade.sentryRight)
                    amountToSubtract += it.EntityStats.Endurance * barricadeHandler.barricade.getSentrySubtractionMultiplier();
                amountToSubtract += it.EntityStats.Endurance * barricadeHandler.barricade.getSubtractionMultiplier();
                // Defensive mode sets current endurance directly and leaves health alone.
                it.EntityStats.CurrentEndurance = (int)(it.EntityStats.Endurance - amountToSubtract);
            }
        }
    }

    /// <summary>
    /// Runs for about transitionTimeBarricadeCamera seconds, reissuing the iTween move and rotate
    /// toward the saved pose each frame. It then resets enemy stats. The flag is cleared even when
    /// no barricade fight was running.
    /// </summary>
    IEnumerator barricadeRoundsDone()
    {
        if (barricadeCombatRunning)
        {
            Debug.Log("Starting camera transition over " + transitionTimeBarricadeCamera + " sec");
            // animate camera to normal position
            float timer = 0;
            while (timer < transitionTimeBarricadeCamera)
            {
                iTween.MoveTo(Camera.gameObject, originalCamPos, transitionTimeBarricadeCamera);
                iTween.RotateTo(Camera.gameObject, originalCamAngle.eulerAngles, transitionTimeBarricadeCamera);
                timer += Time.deltaTime;

                // WaitForEndOfFrame resumes once per frame, so the timer advances by one frame's
                // deltaTime per pass.
                yield return new WaitForEndOfFrame();
            }
            this.fixEnemiesHPEnduranceRoundingErrors();
        }
        barricadeCombatRunning = false;
    }
    /// <summary>
    /// Gets the entities with a specific alignment
    /// </summary>
    /// <param name="playerEntities">If <c>true</c>, gets the entities with the alignment of the player</param>
    /// <param name="onlyAlive">If <c>true</c>, excludes entities that are not alive</param>
    /// <returns>An enumeration of the entities with the specified alignment</returns>
    public override IEnumerable<UpdatedCombatChallengeEntity> GetEntities(bool playerEntities, bool onlyAlive = true)
    {
        Debug.Log("UpdatedCombatChallengeCh4.GetEntities playerEntities=" + playerEntities + " onlyAlive=" + onlyAlive + " barricadeCombatRunning=" + barricadeCombatRunning);
        
        // During barricade rounds the player side is only the barricade entity, and the party
        // members in CombatChallengeEntities are filtered out. A dead barricade is dropped when
        // onlyAlive is set. Enemy queries, and all queries after the rounds, go to the base.
        if (this.barricadeCombatRunning && playerEntities)
        {
            foreach (UpdatedCombatChallengeEntity chalentity in this.CombatChallengeEntities)
            {
                Debug.Log("HEST 1 : " + chalentity);
                if (onlyAlive && !chalentity.IsAlive)
                {
                    Debug.Log("chal entity (discarded-dead): " + chalentity);
                    continue;
                }
                Debug.Log("HEST 2 : " + chalentity);
                if (chalentity is UpdatedCombatChallengeEntity_Barricade)
                {
                    Debug.Log("UpdatedCombatChallengeCh4.GetEntities playerEntities=" + playerEntities + " onlyAlive=" + onlyAlive + " chalentity=" + chalentity);
                    yield return chalentity;
                }
            }
        }
        else
        {
            foreach (UpdatedCombatChallengeEntity baseUCC in base.GetEntities(playerEntities, onlyAlive))
            {
                yield return baseUCC;
            }
        }


    }
    /// <summary>
    /// Test path: loads characters, starts idle animations and logs the team. It then flies the
    /// challenge camera from a child camera named testcamera to the camera's own current pose.
    /// </summary>
    public void initTest(bool isRestart)
    {
        CombatChallengeCharacterLoadSaveHelper.LoadCharacters(this, isRestart);

        foreach (UpdatedCombatChallengeEntity entity in this.CombatChallengeEntities)
        {
            entity.PlayIdleAnimation(true);
        }
        Debug.Log("hestens fødselsdag " + this);
        
        Camera cam = null;
        foreach (Camera c in GetComponentsInChildren<Camera>())
        {
            // The last matching child camera wins if several share the name.
            if(c.gameObject.name == "testcamera")
            {
                cam = c;
            }
        }

        Debug.Log("cam=" + cam);
        printTest();
        StartCoroutine(testCameraMove(cam.transform, Camera.transform));
    }

    private void printTest()
    {
        foreach (PlayerCharacter entity in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters())
        {
            Debug.Log(entity);
        }
    }

    IEnumerator testCameraMove(Transform from, Transform to)
    {
        Vector3 fromPos = new Vector3(from.transform.position.x, from.transform.position.y, from.transform.position.z);
        // The target pose is copied before the camera is moved. In initTest, to is the challenge
        // camera itself, so reading it after the snap below would return the start pose.
        Vector3 toPos = new Vector3(to.transform.position.x, to.transform.position.y, to.transform.position.z);
        Quaternion fromRot = new Quaternion(from.transform.rotation.x, from.rotation.y, from.rotation.z, from.rotation.w);
        Quaternion toRot = new Quaternion(to.transform.rotation.x, to.rotation.y, to.rotation.z, to.rotation.w);
        this.Camera.transform.position = fromPos;
        this.Camera.transform.rotation = fromRot;
        yield return new WaitForSeconds(5.0f);
        // After a 5 second hold, the camera is lerped over 5 seconds in 0.1 second steps, about 50
        // position and rotation updates.
        float time = 5.0f;
        float ticktime = 0.1f;
        float cur = 0.0f;
        while (cur <= time)
        {
            Vector3 lerppos = Vector3.Lerp(fromPos, toPos, cur / time);
            this.Camera.transform.position = lerppos;
            this.Camera.transform.rotation = Quaternion.Lerp(fromRot, toRot, cur / time);
            Debug.Log("v=" + lerppos);

            yield return new WaitForSeconds(ticktime);
            cur += ticktime;
        }
        yield return new WaitForSeconds(5.0f);
        // The final snap puts the camera exactly on the target, since float stepping can leave the
        // last lerp fraction just short of 1.
        this.Camera.transform.position = toPos;
        this.Camera.transform.rotation = toRot;
        yield return new WaitForSeconds(5.0f);
    }
}
