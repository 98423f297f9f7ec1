/*
 * Runs a turn-based combat encounter: it gathers the combatant entities under this object, then
 * alternates a player phase and an AI phase. In the player phase, clicks on entities build ability
 * contexts; in the AI phase, AI decisions are queued and the queued contexts are played one at a
 * time. Control runs from PlayerTurnStarted through AddCurrentContextToExecutionList until no
 * hand-controlled player unit can act, then AITurnStarted and StartCombatExecution;
 * contextFinished calls ExecuteNextContextInExecutionList after each context until the queue
 * empties and TurnEnded starts the next round. These steps share currentContext,
 * currentCombatContextsList, IsExecutingAction and each entity's ActionsLeft. EndChallenge closes
 * the fight: a win hands out traits, experience, gems and an item roll, and a loss restores the
 * hitpoints and spirit saved at start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations;

public class UpdatedCombatChallenge : Challenge
{
	/// <summary>
	/// Signature of the static onAttack, onHit and onKilled events; the two flags carry whether the
	/// hit was critical and whether it was reported as blocked.
	/// </summary>
	public delegate void ChallengeSoundEvent(UpdatedCombatChallengeEntity entity, bool isCrit, bool blocked);

	/// <summary>
	/// NEW_COMIC and QUEST skip the built-in mouse handling in HandleInput(), and only QUEST stays
	/// active when Start runs.
	/// </summary>
	public enum ECombatChallengeType
	{
		COMIC = 0,
		ADVENTURE = 1,
		NEW_COMIC = 2,
		QUEST = 3
	}

	/// <summary>
	/// When true, ExecuteContext defers each context through ContextWait, which polls every quarter
	/// second until this turns false.
	/// </summary>
	[HideInInspector]
	public bool WaitExecutingContext;

	[HideInInspector]
	public List<UpdatedCombatChallengeEntity> CombatChallengeEntities = new List<UpdatedCombatChallengeEntity>();

	/// <summary>
	/// Entities added mid-fight through EnterNewEnemyInChallenge; EndChallenge destroys their game
	/// objects and empties this list.
	/// </summary>
	public List<UpdatedCombatChallengeEntity> CombatClonedEntities = new List<UpdatedCombatChallengeEntity>();

	private CameraManager camManager;

	/// <summary>
	/// Field of view read in Awake and written back in OnDisable.
	/// </summary>
	private float startingFov;

	public AudioClip ChallengeSoundtrack;

	/// <summary>
	/// Music clip and volume captured on the first, non-restart start, so restarts and the end of
	/// the fight can fade back to them.
	/// </summary>
	protected AudioClip SoundtrackBeforeChallenge;

	protected float SoundtrackVolueBeforeChallenge;

	/// <summary>
	/// Experience counted for each enemy whose enemyExpGiven is 0 when the win reward is summed.
	/// </summary>
	public int baseXp;

	public UpdatedCombatChallenge.ECombatChallengeType CombatChallengeType;

	/// <summary>
	/// True while a context plays or the AI phase is being set up; Update stops passing clicks to
	/// HandleInput while it is set.
	/// </summary>
	[HideInInspector]
	public bool IsExecutingAction;

	[HideInInspector]
	public bool IsRestartPlay;

	/// <summary>
	/// Set at the end of InitializeFinished; Update handles no input before it.
	/// </summary>
	[HideInInspector]
	public bool IsStartedFinished;

	/// <summary>
	/// Ability being built by the player's clicks; null when no action is pending, which also hides
	/// every target indicator.
	/// </summary>
	private AbilityContext currentContext;

	/// <summary>
	/// Set only on a non-loss end, so a later EndChallenge call after a win does nothing, while a
	/// loss leaves it false.
	/// </summary>
	private bool hasEnded;

	/// <summary>
	/// Points at the running fight from InternalStartChallenge until EndChallenge clears it.
	/// </summary>
	public static UpdatedCombatChallenge ActiveChallenge = null;

	/// <summary>
	/// True while the Forgive QTE of a flee is on screen; entity clicks, selection and input are
	/// ignored then.
	/// </summary>
	private bool _isShowingForgive;

	public bool useExperienceOnEnnemies = true;

	public TriggerActionMessageGiveItem.ItemType ItemReward = TriggerActionMessageGiveItem.ItemType.HEALING_POTION;

	/// <summary>
	/// Chance of the item reward: EndChallenge draws a random value in 0..1 and drops the item when
	/// the draw is above this, so 0.7 gives the item about 70% of the time.
	/// </summary>
	[Range(0f, 1f)]
	public float ItemRewardPercent = 0.7f;

	public string ItemRewardData = string.Empty;

	/// <summary>
	/// Inclusive range for the gem payout on a win; equal values give a fixed amount.
	/// </summary>
	public int MinGemReward = 6;

	public int MaxGemReward = 10;

	[EnumFlags]
	public ChallengeGUI.CombatChallengeGUIEnabledFeatures EnabledGUIFeatures = ChallengeGUI.CombatChallengeGUIEnabledFeatures.ALL;

	[HideInInspector]
	public bool IsPlayerTurn = true;

	/// <summary>
	/// Written when the fight ends in anything other than a loss.
	/// </summary>
	public ChallengeOutcome FinalOutcome = ChallengeOutcome.PLAYER_LOSS;

	[SerializeField]
	protected Vector3 combatCenter = Vector3.zero;

	/// <summary>
	/// Queue of contexts for the current round; sorted with AbilityContextSorter before play and
	/// consumed from index 0.
	/// </summary>
	protected List<AbilityContext> currentCombatContextsList;

	/// <summary>
	/// Each player character's hitpoints at start, written back when the fight is lost.
	/// </summary>
	private Dictionary<PlayerCharacter, int> _preBattleHitpoints = new Dictionary<PlayerCharacter, int>();

	public OutcomePanelHandler OutcomePanelHandler;

	/// <summary>
	/// Set while queued contexts are being played and cleared when one finishes or a turn ends.
	/// </summary>
	protected bool aiIsExecuting;

	/// <summary>
	/// Set after a context that affects turn order has run, so the next pick from the queue
	/// re-sorts it first.
	/// </summary>
	protected bool contextListNeedsSorting;

	public UpdatedChallengeInitializationSequence InitSequence;

	/// <summary>
	/// Spirit held at start, restored on a loss.
	/// </summary>
	private int _preBattleSpirit;

	public TapCircleReminder tapReminder;

	public NegotiateData NegotiateData;

	public static event ChallengeSoundEvent onAttack;

	public static event ChallengeSoundEvent onHit;

	public static event ChallengeSoundEvent onKilled;

	public AbilityContext getCurrentContext()
	{
		return currentContext;
	}

	/// <summary>
	/// Drops the pending player action and refreshes the target indicators to match.
	/// </summary>
	public void CancelAbilityContext()
	{
		currentContext = null;
		UpdateTargetIndicators();
	}

	/// <summary>
	/// Looks up by exact name and returns null if that character is not in the fight; EndChallenge
	/// passes whether each of the four is present to the cleared screen.
	/// </summary>
	public UpdatedCombatChallengeEntity Nate
	{
		get
		{
			return CombatChallengeEntities.Find((UpdatedCombatChallengeEntity x) => x.Name == "Nate");
		}
	}

	public UpdatedCombatChallengeEntity Tlob
	{
		get
		{
			return CombatChallengeEntities.Find((UpdatedCombatChallengeEntity x) => x.Name == "Tlob");
		}
	}

	public UpdatedCombatChallengeEntity Mya
	{
		get
		{
			return CombatChallengeEntities.Find((UpdatedCombatChallengeEntity x) => x.Name == "Mya");
		}
	}

	/// <summary>
	/// Unlike the other three lookups, this match ignores case.
	/// </summary>
	public UpdatedCombatChallengeEntity IxvaNix
	{
		get
		{
			return CombatChallengeEntities.Find((UpdatedCombatChallengeEntity x) => x.Name.ToLower() == "ixvanix");
		}
	}

	public Vector3 CombatCenterPosition
	{
		get
		{
			return combatCenter;
		}
	}

	/// <summary>
	/// If no camera was assigned, the one on the child ChallengeCameraPather is used and the
	/// viewport camera is taken from that camera's first child.
	/// </summary>
	private void Awake()
	{
		if (Camera == null)
		{
			Camera = GetComponentInChildren<ChallengeCameraPather>().GetComponent<global::UnityEngine.Camera>();
			ViewportCamera = Camera.transform.GetChild(0).GetComponent<global::UnityEngine.Camera>();
		}
		camManager = InstancedMonoBehaviour<ComicCamera>.Instance.camManager;
		startingFov = Camera.fieldOfView;
		if (!camManager)
		{
			Debug.Log("Camera Manager not found!");
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		Camera.fieldOfView = startingFov;
	}

	/// <summary>
	/// Non-quest challenges are switched off until started. Each instance adds its own handler that
	/// switches the finished challenge off after the cleared screen, but only when the outcome was
	/// not a loss, so a lost fight stays active.
	/// </summary>
	private void Start()
	{
		if (CombatChallengeType != ECombatChallengeType.QUEST)
		{
			base.gameObject.SetActive(false);
		}
		InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += delegate(Challenge challenge, ChallengeOutcome outcome)
		{
			if (outcome != ChallengeOutcome.PLAYER_LOSS)
			{
				challenge.gameObject.SetActive(false);
			}
		};
	}

	/// <summary>
	/// Prepares a fresh or restarted fight. Music and pre-battle stats are captured, input is
	/// locked and turn state reset, then entities are collected and initialized before InitSequence
	/// or InitializeFinished runs.
	/// </summary>
	protected override void InternalStartChallenge(bool isRestart)
	{
		IsRestartPlay = isRestart;
		// Only the first start records the music playing before the fight; restarts reuse that
		// saved clip and volume.
		if (!isRestart)
		{
			SoundtrackBeforeChallenge = InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").CurrentMainSource.clip;
			SoundtrackVolueBeforeChallenge = InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").CurrentMainSource.volume;
		}
		else if (ChallengeSoundtrack == null)
		{
			// On a restart without its own track, the music goes back to the track saved at the
			// first start.
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").FadeToClip(SoundtrackBeforeChallenge, SoundtrackVolueBeforeChallenge);
		}
		if (ChallengeSoundtrack != null)
		{
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").FadeToClip(ChallengeSoundtrack, 0.3f);
		}
		// Snapshot of hitpoints per character, overwriting any entry left from a previous start.
		foreach (PlayerCharacter allCharacter in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters())
		{
			if (!_preBattleHitpoints.ContainsKey(allCharacter))
			{
				_preBattleHitpoints.Add(allCharacter, 0);
			}
			_preBattleHitpoints[allCharacter] = allCharacter.Hitpoints;
		}
		_preBattleSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit;
		InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ALL);
		IsPlayerTurn = true;
		contextListNeedsSorting = false;
		currentCombatContextsList = new List<AbilityContext>();
		if (StartedFromAdventure != null)
		{
			Camera.GetComponent<CameraLock>().TopLeftLock = StartedFromAdventure.Camera.GetComponent<CameraLock>().TopLeftLock;
		}
		ActiveChallenge = this;
		CombatChallengeEntities.Clear();
		CombatClonedEntities.Clear();
		InputEnabled = true;
		// Each child entity is reset to one action, not defending, full endurance and bound to
		// this challenge; the Contains check keeps one entry per component.
		UpdatedCombatChallengeEntity[] componentsInChildren = GetComponentsInChildren<UpdatedCombatChallengeEntity>();
		foreach (UpdatedCombatChallengeEntity updatedCombatChallengeEntity in componentsInChildren)
		{
			if (CombatChallengeEntities.Contains(updatedCombatChallengeEntity))
			{
				continue;
			}
			updatedCombatChallengeEntity.ActionsLeft = 1;
			updatedCombatChallengeEntity.IsDefending = false;
			updatedCombatChallengeEntity.EntityStats.CurrentEndurance = updatedCombatChallengeEntity.EntityStats.Endurance;
			updatedCombatChallengeEntity.Challenge = this;
			// Enemies start at full health and each one bumps the quest counter of enemies in the
			// level.
			if (!updatedCombatChallengeEntity.OnPlayerTeam)
			{
				updatedCombatChallengeEntity.HealthInPercent = 1f;
				Quest.EventTracker.Increment(Quest.EventType.EnemiesInLevel);
			}
			if (updatedCombatChallengeEntity.CombatChallengeAI != null)
			{
				updatedCombatChallengeEntity.CombatChallengeAI.Initialize(updatedCombatChallengeEntity, this);
			}
			CombatChallengeEntities.Add(updatedCombatChallengeEntity);
			updatedCombatChallengeEntity.ChallengeStarted(isRestart);
		}
		if (InitSequence != null)
		{
			InitSequence.Execute(this);
		}
		else
		{
			InitializeFinished(isRestart);
		}
	}

	/// <summary>
	/// Final setup step: loads characters, builds the GUI, notifies the observer, shows auras on
	/// hand-controlled player units, starts idle animations and computes the combat center.
	/// IsStartedFinished is set last, so input only opens once all of this is done.
	/// </summary>
	public virtual void InitializeFinished(bool isRestart)
	{
		CombatChallengeCharacterLoadSaveHelper.LoadCharacters(this, isRestart);
		InstancedMonoBehaviour<ChallengeGUI>.Instance.Initialize(this, EnabledGUIFeatures);
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnStarted(this, false);
		foreach (UpdatedCombatChallengeEntity combatChallengeEntity in CombatChallengeEntities)
		{
			if (combatChallengeEntity.OnPlayerTeam && combatChallengeEntity.CombatChallengeAI == null)
			{
				combatChallengeEntity.ShowAura();
			}
			combatChallengeEntity.PlayIdleAnimation(true, false, 0f, true, PlayMode.StopAll, QueueMode.PlayNow);
		}
		combatCenter = CalculateCombatCenter();
		IsStartedFinished = true;
	}

	/// <summary>
	/// Adds a mid-fight enemy only if it has an AI. ActionsLeft 0 keeps it from acting until
	/// ResetUnitsForTurn next refreshes the enemy side, and listing it as a clone gets its object
	/// destroyed at the end.
	/// </summary>
	public void EnterNewEnemyInChallenge(UpdatedCombatChallengeEntity newEnemy)
	{
		if ((bool)newEnemy && newEnemy.CombatChallengeAI != null)
		{
			CombatChallengeEntities.Add(newEnemy);
			CombatClonedEntities.Add(newEnemy);
			newEnemy.ActionsLeft = 0;
			newEnemy.IsDefending = false;
			newEnemy.CombatChallengeAI.Initialize(newEnemy, this);
		}
	}

	/// <summary>
	/// Averages the positions of alive player-side units, support AI excluded, and of alive
	/// enemies, then steps half the distance from the first average toward the second, which lands
	/// on their midpoint. Example: players at (0,0,0) and (2,0,0) average to (1,0,0); one enemy at
	/// (5,0,4) gives (1,0,0) plus half of (4,0,4), so (3,0,2). A side with no units divides by a
	/// zero count.
	/// </summary>
	protected Vector3 CalculateCombatCenter()
	{
		List<UpdatedCombatChallengeEntity> list = GetEntities(true).ToList();
		IEnumerable<UpdatedCombatChallengeEntity> entities = GetEntities(false);
		Vector3 zero = Vector3.zero;
		int num = 0;
		foreach (UpdatedCombatChallengeEntity item in list)
		{
			zero += item.transform.position;
			num++;
		}
		zero /= num;
		num = 0;
		Vector3 result = zero;
		zero = Vector3.zero;
		foreach (UpdatedCombatChallengeEntity item2 in entities)
		{
			zero += item2.transform.position;
			num++;
		}
		zero /= num;
		Vector3 vector = zero;
		zero = (vector - result).normalized * (Vector3.Distance(result, vector) / 2f);
		zero = result + zero;
		return zero;
	}

	/// <summary>
	/// Coroutine that closes the fight once. A flee first plays the Forgive QTE; then buffs flagged
	/// RemoveOnDeath play their removal reactions, summoned and cloned units are destroyed, and the
	/// outcome branch hands out rewards or rolls back stats before the base class ends the
	/// challenge.
	/// </summary>
	public override IEnumerator EndChallenge(ChallengeOutcome outcome)
	{
		Debug.Log("Ending challenge", this);
		if (!hasEnded)
		{
			if (outcome == ChallengeOutcome.PLAYER_FLEE)
			{
				string QTE_ID = "Forgive";
				_isShowingForgive = true;
				// The Forgive tutorial shows only the first time; the wait loops poll each frame
				// until the window closes and the QTE stops running.
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.HasTutorialBeenShown(QTE_ID))
				{
					QTESkill qteTut = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTETutorial(null, 0, QTE_ID, null, 0, 2f);
					while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
					{
						yield return new WaitForEndOfFrame();
					}
					yield return new WaitForSeconds(1f);
				}
				QTESkill qte = InstancedMonoBehaviour<QTEHandler>.Instance.CreateQTE(null, 0, QTE_ID, null, 0, 1f);
				while (qte.IsRunning)
				{
					yield return new WaitForEndOfFrame();
				}
				_isShowingForgive = false;
			}
			Debug.Log("End challenge: " + outcome);
			// Input is unlocked one second later rather than at once.
			LAHelpers.ExecuteIn(1f, delegate
			{
				InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
			});
			foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
			{
				if (entity == null || entity.gameObject == null)
				{
					continue;
				}
				List<BaseBuff> entityBuffs = entity.GetBuffs();
				// Walks the list from the end, which keeps the remaining indices valid if Remove
				// takes the entry out of the same list; each removal reaction is awaited before
				// its buff is removed.
				for (int i = entityBuffs.Count - 1; i >= 0; i--)
				{
					if (entityBuffs[i] != null && entityBuffs[i].RemoveOnDeath)
					{
						yield return StartCoroutine(entityBuffs[i].RemovedReaction());
						entityBuffs[i].Remove();
					}
				}
				// An eggsack's summoned insects are destroyed along with the end of the fight.
				if (entity is UpdatedCombatChallengeEntity_Eggsack)
				{
					UpdatedCombatChallengeEntity_Eggsack oldEggSack = entity as UpdatedCombatChallengeEntity_Eggsack;
					EggsackSpawnPoints spawnPoints = oldEggSack.gameObject.GetComponent<EggsackSpawnPoints>();
					if (spawnPoints != null && spawnPoints.SummonedInsects != null)
					{
						foreach (UpdatedCombatChallengeEntity_SummonedInsects insect in spawnPoints.SummonedInsects)
						{
							if (insect != null)
							{
								UnityEngine.Object.Destroy(insect.gameObject);
							}
						}
						spawnPoints.SummonedInsects.Clear();
					}
				}
			}
			if (CombatClonedEntities != null && CombatClonedEntities.Count > 0)
			{
				foreach (UpdatedCombatChallengeEntity clone in CombatClonedEntities)
				{
					UnityEngine.Object.Destroy(clone.gameObject);
				}
				CombatClonedEntities.Clear();
			}
			Debug.Log("Ending Challenge... Buff Remove Reactions are done, Now giving experiene and traits to players!");
			InstancedMonoBehaviour<ChallengeGUI>.Instance.End(this);
			SoundClipManager scm = InstancedMonoBehaviour<SoundManager>.Instance.GetManager<SoundClipManager>("BATTLEOVER");
			MultiTrackSoundClipMananger mst = InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC");
			// Any outcome other than a loss counts as a clear here, a flee included.
			if (outcome != ChallengeOutcome.PLAYER_LOSS)
			{
				mst.StopAllSources();
				scm.PlayClips(new string[2] { "LAPP2_Victory_intro", "LAPP2_Victory_loop part" }, new float[2] { 0.2f, 0.2f });
				// hasEnded and disabling this component stop a second end and further Update
				// calls.
				hasEnded = true;
				base.enabled = false;
				FinalOutcome = outcome;
				CombatChallengeCharacterLoadSaveHelper.SaveCharacters(this, outcome);
				Trait.TraitType giveTrait = LevelScript.GetOutcomeTrait(outcome);
				List<AbilityContext> nateContexts = new List<AbilityContext>();
				List<AbilityContext> tlobContexts = new List<AbilityContext>();
				List<AbilityContext> myaContexts = new List<AbilityContext>();
				List<AbilityContext> ixvanixContexts = new List<AbilityContext>();
				// Sorts executed abilities into per-character lists by caster name, keeping only
				// abilities whose flag allows a trait for that caster; the else-if chain puts each
				// context in at most one list.
				foreach (AbilityContext abilityContext in InstancedMonoBehaviour<ChallengeObserver>.Instance.ExecutedAbilities)
				{
					if (abilityContext.NewCaster.Name == "Nate" && InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityContext.SpellId).GiveTraitToNate)
					{
						Debug.Log("Nate used  " + abilityContext.SpellId);
						nateContexts.Add(abilityContext);
					}
					else if (abilityContext.NewCaster.Name == "Tlob" && InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityContext.SpellId).GiveTraitToTlob)
					{
						Debug.Log("Tlob used  " + abilityContext.SpellId);
						tlobContexts.Add(abilityContext);
					}
					else if (abilityContext.NewCaster.Name == "Mya" && InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityContext.SpellId).GiveTraitToMya)
					{
						Debug.Log("Mya used " + abilityContext.SpellId);
						myaContexts.Add(abilityContext);
					}
					else if (abilityContext.NewCaster.Name.ToLower() == "ixvanix" && InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityContext.SpellId).GiveTraitToIxvanix)
					{
						Debug.Log("K-Ken used " + abilityContext.SpellId);
						ixvanixContexts.Add(abilityContext);
					}
				}
				// Each of these characters gets the trait most used in their own list, or NONE on
				// a tie or no use, besides the trait tied to the outcome.
				Trait.TraitType tlobTrait = GetHighestTrait(tlobContexts);
				Trait.TraitType myaTrait = GetHighestTrait(myaContexts);
				Trait.TraitType ixvanixTrait = GetHighestTrait(ixvanixContexts);
				Debug.Log(giveTrait + " " + tlobTrait);
				InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(giveTrait);
				InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(tlobTrait);
				InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(myaTrait);
				InstancedMonoBehaviour<PlayerTeam>.Instance.GiveTraitToRelevantCharacter(ixvanixTrait);
				// Cleared so the next fight starts counting from nothing.
				InstancedMonoBehaviour<ChallengeObserver>.Instance.ExecutedAbilities.Clear();
				bool noItemFound = UnityEngine.Random.value > ItemRewardPercent;
				int tmpExperience = 0;
				// Sums experience over all enemies, dead or alive, using baseXp for any enemy that
				// gives 0; e.g. enemies giving 0 and 15 with baseXp 20 total 35. The sum replaces
				// experienceReward only when it is above 0.
				if (useExperienceOnEnnemies)
				{
					foreach (UpdatedCombatChallengeEntity entity2 in CombatChallengeEntities)
					{
						if (!(entity2 == null))
						{
							int xp = entity2.enemyExpGiven;
							Debug.Log("@@@@@@@@@@@@@ XP For " + entity2.name + " XP: " + xp);
							if (!entity2.OnPlayerTeam)
							{
								if (xp != 0)
								{
									tmpExperience += xp;
								}
								else
								{
									tmpExperience += baseXp;
								}
							}
						}
					}
				}
				if (tmpExperience > 0)
				{
					Debug.Log("Experience Reward: " + tmpExperience);
					experienceReward = tmpExperience;
				}
				bool giveNate = Nate != null;
				bool giveTlob = Tlob != null;
				bool giveMya = Mya != null;
				bool giveIxvaNix = IxvaNix != null;
				// Random.Range with ints excludes the upper bound, so the +1 makes MaxGemReward
				// reachable: 6 and 10 give 6 to 10.
				int gemReward = ((MinGemReward != MaxGemReward) ? UnityEngine.Random.Range(MinGemReward, MaxGemReward + 1) : MinGemReward);
				StoreInventory.GiveItem("currency_gem", gemReward);
				// The item slot shows NONE when the roll failed; the outcome panel is handled only
				// when the cleared screen calls back.
				InstancedMonoBehaviour<ChallengeClearedMenuScreen>.Instance.Display(experienceReward, this, (!noItemFound) ? ItemReward : TriggerActionMessageGiveItem.ItemType.NONE, ItemRewardData, giveTrait, tlobTrait, myaTrait, ixvanixTrait, delegate
				{
					OutcomePanelHandler.HandleOutcome(outcome);
				}, gemReward, giveNate, giveTlob, giveMya, giveIxvaNix);
				// After the cleared screen, the victory jingle stops and the pre-battle track
				// fades back in from a random point: its start or 25, 50, 75 or 90 percent of its
				// length.
				InstancedMonoBehaviour<ChallengeClearedMenuScreen>.Instance.OnFinished += delegate
				{
					if (SoundtrackBeforeChallenge != null)
					{
						scm.Stop();
						float secondsOffset = ExtRandom<float>.Choice(0f, SoundtrackBeforeChallenge.length * 0.25f, SoundtrackBeforeChallenge.length * 0.5f, SoundtrackBeforeChallenge.length * 0.75f, SoundtrackBeforeChallenge.length * 0.9f);
						mst.FadeToClip(SoundtrackBeforeChallenge, SoundtrackVolueBeforeChallenge, secondsOffset);
					}
				};
			}
			else
			{
				// Losses are reported to analytics except for the TestSpecialCombatThreeTurns
				// subclass.
				if (!(this is TestSpecialCombatThreeTurns))
				{
					UnityAnalyticsWrapper.CustomEvent("ChallengeLost", new Dictionary<string, object>
					{
						{ "SceneName", Application.loadedLevelName },
						{ "ChallengeName", base.name }
					});
				}
				mst.FadeToClip("LAPP2_Lose Battle", 0.2f);
				OutcomePanelHandler.HandleOutcome(outcome);
				// Rolls back the fight: hitpoints from the start snapshot, signature skills usable
				// again, and spirit as it was.
				foreach (PlayerCharacter pc in InstancedMonoBehaviour<PlayerTeam>.Instance.GetAllCharacters())
				{
					pc.Hitpoints = _preBattleHitpoints[pc];
				}
				foreach (UpdatedCombatChallengeEntity player in GetEntities(true))
				{
					player.UsedSignatureSkill = false;
				}
				InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit = _preBattleSpirit;
			}
			ActiveChallenge = null;
			InputEnabled = false;
			// The base class end runs last and is awaited, after ActiveChallenge and input have
			// been cleared.
			yield return StartCoroutine(base.EndChallenge(outcome));
		}
		yield return null;
	}

	/// <summary>
	/// Returns the trait used most often in the contexts, or NONE when nothing was counted or the
	/// top count is shared. Trait values index a 10-slot array, so they must fall in 0..9. The scan
	/// starts comparing against slot 8 and tracks the best count plus the count it tied or
	/// displaced. Example: counts {1:3, 4:1} pick slot 1 with tie 0, giving trait 1; {2:2, 5:2} set
	/// tie to 2 at slot 5, equal to highest, so NONE; {1:2, 3:5} leave tie 2 and return 3.
	/// </summary>
	private Trait.TraitType GetHighestTrait(List<AbilityContext> contexts)
	{
		int[] traitCount = new int[10];
		foreach (AbilityContext context in contexts)
		{
			Ability a = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(context.SpellId);
			if (a.TraitType != Trait.TraitType.NONE)
			{
				traitCount[(int)a.TraitType]++;
				Debug.Log(a.TraitType + ": " + traitCount[(int)a.TraitType]);
			}
		}
		int highest = 0;
		int tie = 0;
		int traitIndex = 8;
		for (int i = 0; i < traitCount.Length; i++)
		{
			if (traitCount[i] > 0 && traitCount[i] == traitCount[traitIndex])
			{
				tie = traitCount[traitIndex];
			}
			if (traitCount[i] > traitCount[traitIndex] && traitCount[i] > 0)
			{
				tie = highest;
				highest = traitCount[i];
				traitIndex = i;
			}
		}
		if (tie == highest)
		{
			return Trait.TraitType.NONE;
		}
		return (Trait.TraitType)traitIndex;
	}

	protected virtual void Update()
	{
		if (IsStarted && IsStartedFinished && !IsExecutingAction)
		{
			HandleInput();
		}
	}

	/// <summary>
	/// End of a round: every alive player-side unit, then every alive enemy, runs each buff's
	/// end-of-turn coroutine one after another, then its own EndOfTurn; the next player turn starts
	/// only after all of these finish.
	/// </summary>
	protected virtual IEnumerator TurnEnded()
	{
		Debug.Log("@@@@@@@@@@@@@ Turns Ended @@@@@@@@@@@@@@ ");
		foreach (UpdatedCombatChallengeEntity entity in GetEntities(true))
		{
			BaseBuff[] baseBuffs = entity.GetComponents<BaseBuff>();
			foreach (BaseBuff baseBuff in baseBuffs)
			{
				Debug.Log(string.Concat("@@@@@@@@@@@@@ Turns Ended: For Entity: ", entity.Name, " And Buff: ", baseBuff.GetType(), " @@@@@@@@@@@@@@ "));
				yield return StartCoroutine(baseBuff.OwnerEndOfTurn());
			}
			entity.EndOfTurn();
		}
		Debug.Log("@@@@@@@@@@@@@ Turns Ended: done for players @@@@@@@@@@@@@@ ");
		foreach (UpdatedCombatChallengeEntity entity2 in GetEntities(false))
		{
			BaseBuff[] baseBuffs2 = entity2.GetComponents<BaseBuff>();
			foreach (BaseBuff baseBuff2 in baseBuffs2)
			{
				yield return StartCoroutine(baseBuff2.OwnerEndOfTurn());
			}
			entity2.EndOfTurn();
		}
		Debug.Log("@@@@@@@@@@@@@ Turns Ended: done for enemies.. now calling Player Turn started. @@@@@@@@@@@@@@ ");
		StartCoroutine(PlayerTurnStarted());
	}

	/// <summary>
	/// Opens the player phase: clears the queue, gives alive player units one action each, plays
	/// enemy idle poses, and runs each player unit's start-of-turn buffs in order, stopping that
	/// unit's buffs once it dies. Afterwards it ends the fight if buffs killed every player unit,
	/// or hands the turn to the AI when no hand-controlled unit can act.
	/// </summary>
	protected virtual IEnumerator PlayerTurnStarted()
	{
		Debug.Log("@@@@@@@@@@@@@ Player Turn Started. @@@@@@@@@@@@@@ ");
		aiIsExecuting = false;
		IsPlayerTurn = true;
		Debug.Log("PLAYER TURN");
		currentCombatContextsList = new List<AbilityContext>();
		ResetUnitsForTurn(true);
		foreach (UpdatedCombatChallengeEntity entityB in CombatChallengeEntities)
		{
			// Enemies that cannot defend, are dead or show a stun skip the idle animation.
			if (entityB.OnPlayerTeam || !entityB.canDefend || !entityB.IsAlive || (entityB.Stunned && entityB.IsStunned) || entityB.StunEffect.activeSelf)
			{
				continue;
			}
			entityB.PlayIdleAnimation(false, false, 0.2f, true, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
		}
		IEnumerable<UpdatedCombatChallengeEntity> players = GetEntities(true);
		foreach (UpdatedCombatChallengeEntity entity in players)
		{
			BaseBuff[] baseBuffs = entity.GetComponents<BaseBuff>();
			foreach (BaseBuff baseBuff in baseBuffs)
			{
				yield return StartCoroutine(baseBuff.OwnerStartOfTurn());
				if (!entity.IsAlive)
				{
					break;
				}
			}
			if (entity.IsAlive)
			{
				entity.StartOfTurn();
			}
			if (entity.OnPlayerTeam && entity.CombatChallengeAI == null)
			{
				entity.ShowAura();
			}
		}
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnNewTurn(this, true);
		yield return null;
		List<UpdatedCombatChallengeEntity> alivePlayers = GetEntities(true).ToList();
		bool allPlayersDeadByBuff = false;
		if (alivePlayers.Count == 0)
		{
			allPlayersDeadByBuff = true;
		}
		bool playerHasNoTurn = false;
		if (allPlayersDeadByBuff)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_LOSS));
		}
		else
		{
			// A lone surviving player unit run by AI, or a team where every unit is stunned,
			// silenced, petrified or AI-run, gets no player input and the AI phase starts at once;
			// the second case first shows the stunned panel. Example: two alive units, one stunned
			// and one AI-run, give startAITurns true.
			if (alivePlayers.Count == 1 && alivePlayers[0].CombatChallengeAI != null)
			{
				playerHasNoTurn = true;
			}
			else if (alivePlayers.Count > 0)
			{
				bool startAITurns = true;
				foreach (UpdatedCombatChallengeEntity player2 in alivePlayers)
				{
					if (!player2.Stunned && !player2.IsSilenced && player2.GetBuff<PetrifyAttackBuff>() == null && player2.CombatChallengeAI == null)
					{
						startAITurns = false;
						break;
					}
				}
				playerHasNoTurn = startAITurns;
				if (startAITurns)
				{
					InstancedMonoBehaviour<ChallengeGUI>.Instance.DisplayPlayerTurnPanel("Player Stunned");
				}
			}
			if (!playerHasNoTurn)
			{
				InstancedMonoBehaviour<ChallengeGUI>.Instance.DisplayPlayerTurnPanel();
			}
			else
			{
				AITurnStarted();
			}
		}
	}

	/// <summary>
	/// Opens the AI phase: resets the enemy side to one action, starts each enemy's buff
	/// start-of-turn coroutines without waiting, and lets DefaultCombatAI units pick special
	/// abilities again. Player-side AI units are asked for decisions before enemies, and every
	/// decision goes into the queue that StartCombatExecution then plays.
	/// </summary>
	protected void AITurnStarted()
	{
		IsExecutingAction = true;
		IsPlayerTurn = false;
		ResetUnitsForTurn(false);
		foreach (UpdatedCombatChallengeEntity entity in GetEntities(false))
		{
			BaseBuff[] baseBuffs = entity.GetComponents<BaseBuff>();
			foreach (BaseBuff baseBuff in baseBuffs)
			{
				// StartCoroutine runs the buff only up to its first yield here, so the IsAlive
				// check sees just that much of its effect.
				StartCoroutine(baseBuff.OwnerStartOfTurn());
				if (!entity.IsAlive)
				{
					break;
				}
			}
			if (entity.CombatChallengeAI != null && entity.CombatChallengeAI as DefaultCombatAI)
			{
				(entity.CombatChallengeAI as DefaultCombatAI).canSelectSpecialAbility = true;
			}
			if (entity.IsAlive)
			{
				entity.StartOfTurn();
			}
		}
		bool done = false;
		int i = 0;
		// The loop runs until no unit with a turn left remains, at most 50 rounds, since a null
		// decision or one that uses no turn leaves ActionsLeft as it was.
		while (!done && i++ < 50)
		{
			UpdatedCombatChallengeEntity aiWithTurnLeft = GetPlayerAIWithTurnLeft();
			if (aiWithTurnLeft == null)
			{
				aiWithTurnLeft = GetAIWithTurnLeft();
			}
			if (aiWithTurnLeft != null)
			{
				if (aiWithTurnLeft.CombatChallengeAI == null)
				{
					Debug.Log("Challenge AI is null from: " + aiWithTurnLeft.Name);
				}
				AbilityContext decision = aiWithTurnLeft.CombatChallengeAI.DoTurn();
				if (decision != null)
				{
					if (decision.UsesTurn)
					{
						decision.NewCaster.ActionsLeft--;
					}
					currentCombatContextsList.Add(decision);
				}
			}
			else
			{
				done = true;
			}
		}
		StartCoroutine(StartCombatExecution());
	}

	/// <summary>
	/// Half a second after the AI phase is set up, the queue is sorted and the first context
	/// played; the rest follow through contextFinished.
	/// </summary>
	private IEnumerator StartCombatExecution()
	{
		IsExecutingAction = true;
		yield return new WaitForSeconds(0.5f);
		Debug.Log("Combat Begins!! --- context count: " + currentCombatContextsList.Count);
		currentCombatContextsList.Sort(new AbilityContextSorter());
		printExecutionList();
		ExecuteNextContextInExecutionList();
	}

	private void printExecutionList()
	{
		Debug.Log("********************* Execution List Sorted Start ********************");
		for (int i = 0; i < currentCombatContextsList.Count; i++)
		{
			Debug.Log(i + ": " + currentCombatContextsList[i].ToString());
		}
		Debug.Log("********************* Execution List Sorted End ********************");
	}

	/// <summary>
	/// Yields matches lazily as the caller enumerates. The side test compares OnPlayerTeam with
	/// onlyPlayerSide, so passing false selects enemy units only, not every unit; with defaults it
	/// returns alive player-side units.
	/// </summary>
	public virtual IEnumerable<UpdatedCombatChallengeEntity> GetEntities(bool onlyPlayerSide = true, bool onlyAlive = true)
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			// onlyPlayerSide=true leaves out AI allies flagged isOnlySupport, so team counts and
			// the loss check ignore them.
			if ((!onlyAlive || entity.IsAlive) && (!onlyPlayerSide || !entity.CombatChallengeAI || !entity.CombatChallengeAI.isOnlySupport) && entity.OnPlayerTeam == onlyPlayerSide)
			{
				yield return entity;
			}
		}
	}

	public UpdatedCombatChallengeEntity GetEntityByName(string entity)
	{
		UpdatedCombatChallengeEntity result = CombatChallengeEntities.Find((UpdatedCombatChallengeEntity t) => t.Name == entity);
		return result;
	}

	public IEnumerable<UpdatedCombatChallengeEntity> AllAliveEntities()
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.IsAlive)
			{
				yield return entity;
			}
		}
	}

	/// <summary>
	/// Gives every alive unit of one side a single action, clears defending and replays its idle
	/// animation; dead units keep whatever ActionsLeft they had.
	/// </summary>
	private void ResetUnitsForTurn(bool playerUnits)
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.OnPlayerTeam == playerUnits && entity.IsAlive)
			{
				entity.ActionsLeft = 1;
				entity.IsDefending = false;
				entity.PlayIdleAnimation(true, false, 0.2f, true, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
			}
		}
	}

	/// <summary>
	/// Counts alive units of a side through GetEntities, so player-side support AI does not count
	/// toward the player side.
	/// </summary>
	protected int TeamUnitsLeft(bool playerUnits)
	{
		return GetEntities(playerUnits).Count();
	}

	/// <summary>
	/// Resolves one basic hit. Damage starts as BaseDamage times damageMultiplier truncated to int,
	/// passes through each target buff, adds the attacker's bonus, is ×1.5 for a player-side
	/// tap-circle hit, minus DefenseReduction unless magic, ×2 on a crit or stunned target (×3 for
	/// both), then ×0.5 or ×0.75 against a defending target, and is clamped to at least 1. Example:
	/// BaseDamage 10 and bonus 4 with a tap hit give 21; DefenseReduction 9 leaves 12; a crit makes
	/// 24; a defending target hit on the tap circle takes 12.
	/// </summary>
	public IEnumerator DoBaseAttack(UpdatedCombatChallengeEntity attacker, UpdatedCombatChallengeEntity target, bool hitTapCircle = false, bool isCrit = false, DamageType type = DamageType.NORMAL, float damageMultiplier = 1f, bool gainSpirit = true, bool unblockableDamage = false, bool isRangeAttack = false, bool canEvade = false, string customPrefix = "", string customAffix = "", Color customColor = default(Color), bool randomDamageTextOffset = false)
	{
		int damage = (int)((float)attacker.EntityStats.BaseDamage * damageMultiplier);
		Debug.Log("-->>" + attacker.Name + " attacking " + target.Name + " with Damage x Multiplier = " + damage);
		bool targetHasCrystalBarrier = false;
		foreach (BaseBuff buff in target.GetBuffs())
		{
			// Each buff may rewrite the damage; once any buff brings it to 0, the hit loses its
			// unblockable status so defending still reduces it.
			damage = buff.OwnerAttacked(attacker, damage, type, isRangeAttack, unblockableDamage);
			if (buff is NateCrystalBarrierBuff)
			{
				targetHasCrystalBarrier = true;
			}
			if (damage == 0)
			{
				unblockableDamage = false;
			}
		}
		bool evaded = false;
		// Evasion is only rolled when allowed, the target is not defending and is at least as fast
		// as the attacker.
		if (canEvade && attacker != null && !target.IsDefending && target.EntityStats.Speed >= attacker.EntityStats.Speed)
		{
			evaded = target.EntityStats.RollEvade();
		}
		Debug.Log(">>" + attacker.Name + " attacking " + target.Name + " with Damage after buffs.OwnerAttacked = " + damage);
		damage += attacker.GetDamageBonus();
		if (hitTapCircle && attacker.OnPlayerTeam)
		{
			damage = Mathf.RoundToInt((float)damage * 1.5f);
		}
		// Evasion zeroes damage here, but the non-magic floor and the final clamp raise it back to
		// at least 1; the evaded flag drives the Evaded text and skips the hurt animation.
		if (evaded)
		{
			damage = 0;
		}
		if (type != DamageType.MAGIC)
		{
			damage = Mathf.RoundToInt((float)damage - target.EntityStats.DefenseReduction);
			// When defense swallows the hit, 10% of the attacker's Strength is dealt instead,
			// rounded, with 1 as the minimum; Strength 14 gives 1, Strength 30 gives 3.
			if (damage <= 0)
			{
				damage = Mathf.RoundToInt((float)attacker.EntityStats.Strength * 0.1f);
				if (damage == 0)
				{
					damage = 1;
				}
			}
		}
		bool stunned = target.Stunned;
		if (isCrit || target.Stunned)
		{
			if (isCrit && stunned)
			{
				damage *= 3;
			}
			else
			{
				damage *= 2;
			}
		}
		if (!unblockableDamage && target.IsDefending)
		{
			Debug.Log(">>" + attacker.Name + " attacking " + target.Name + " with Damage before defense = " + damage);
			if (hitTapCircle)
			{
				damage = Mathf.RoundToInt((float)damage * 0.5f);
			}
			else
			{
				damage = Mathf.RoundToInt((float)damage * 0.75f);
			}
			Debug.Log(">>" + attacker.Name + " attacking " + target.Name + " with Damage after defense = " + damage);
		}
		damage = Mathf.Clamp(damage, 1, int.MaxValue);
		if (gainSpirit && !(target is UpdatedCombatChallengeEntity_Barricade))
		{
			InstancedMonoBehaviour<PlayerInventory>.Instance.GainSpirit();
		}
		if (damage > 0)
		{
			target.setcriticalHit(isCrit);
			// A lethal hit starts the removal reactions of RemoveOnDeath buffs before the damage
			// lands; the buffs themselves stay attached here.
			if (target.Health <= damage)
			{
				List<BaseBuff> entityBuffs = target.GetBuffs();
				for (int i = entityBuffs.Count - 1; i >= 0; i--)
				{
					if (entityBuffs[i] != null && entityBuffs[i].RemoveOnDeath)
					{
						StartCoroutine(entityBuffs[i].RemovedReaction());
					}
				}
			}
			target.TakeDamage(damage);
		}
		Prilatix.SoundClip.SoundClip.TryPlaySoundClip((!isCrit) ? InstancedMonoBehaviour<AbilityData>.Instance.GenericGettingHitSound : InstancedMonoBehaviour<AbilityData>.Instance.GenericGettingCritcallyHitSound);
		// Sound hooks: attack for the attacker, then killed or hit for the target, with the
		// blocked flag set only when damage is 0 or less.
		if (onAttack != null)
		{
			onAttack(attacker, isCrit, false);
		}
		if (!target.IsAlive)
		{
			if (onKilled != null)
			{
				onKilled(target, false, false);
			}
		}
		else if (onHit != null)
		{
			if (damage <= 0)
			{
				onHit(target, isCrit, true);
			}
			else
			{
				onHit(target, isCrit, false);
			}
		}
		// Crystal Barrier targets and evaded hits skip the hurt animation; with an attacker
		// present the target also turns toward it.
		if (attacker != null)
		{
			if (!evaded && !targetHasCrystalBarrier)
			{
				target.PlayDamageTakenAnimationAndTurnTowards(damage, attacker.transform.position);
			}
		}
		else if (!evaded)
		{
			target.PlayDamageTakenAnimation(damage);
		}
		// Feedback tiers: crit or stunned hits get heavy particles and a stronger shake, stronger
		// still for both; a custom prefix or affix shows a labeled number instead; plain hits get
		// normal particles and a light shake. Crystal Barrier targets get none of these.
		if (evaded)
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Evaded!", Color.grey);
		}
		else if (!targetHasCrystalBarrier && (isCrit || stunned))
		{
			UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.HitParticlesHard, target.Center.transform.position, target.transform.rotation), 5f);
			if (isCrit && stunned)
			{
				InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(0.25f, 0.4f);
			}
			else
			{
				InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(0.25f, 0.2f);
			}
			if (target.IsDefending && unblockableDamage && !isRangeAttack)
			{
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Unblockable!\n" + damage, Color.yellow);
			}
			else
			{
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, damage.ToString(), Color.red, 1.25f);
			}
		}
		else if (!targetHasCrystalBarrier && (customPrefix != string.Empty || customAffix != string.Empty))
		{
			if (target.IsDefending && unblockableDamage && !isRangeAttack)
			{
				// The fallback color is used only when no custom color was passed.
				Color color = ((customColor == default(Color)) ? NGUIMath.HexToColor(4291559679u) : customColor);
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Unblockable!\n " + customPrefix + " " + damage + " " + customAffix, color, 1f, randomDamageTextOffset);
			}
			else
			{
				Color color = ((customColor == default(Color)) ? NGUIMath.HexToColor(4291559679u) : customColor);
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, customPrefix + " " + damage + " " + customAffix, color, 1f, randomDamageTextOffset);
			}
		}
		else if (!targetHasCrystalBarrier)
		{
			UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(InstancedMonoBehaviour<AbilityData>.Instance.HitParticlesNormal, target.Center.transform.position, target.transform.rotation), 5f);
			if (target.IsDefending && unblockableDamage && !isRangeAttack)
			{
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, "Unblockable!\n" + damage, Color.yellow);
			}
			else
			{
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, damage.ToString(), NGUIMath.HexToColor(4291559679u));
			}
			InstancedMonoBehaviour<ComicCamera>.Instance.CameraShake(0.25f, 0.05f);
		}
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnDamageDone(this, attacker, target);
		// After the hit is applied, each target buff gets its reaction coroutine started without
		// waiting.
		foreach (BaseBuff buff2 in target.GetBuffs())
		{
			StartCoroutine(buff2.OwnerAttackedReaction(attacker, damage, type, isRangeAttack));
		}
		yield return null;
		Debug.Log("################### " + attacker.name + " BaseAttack Damage: " + damage + " TapResult: " + hitTapCircle + " isCritical: " + isCrit);
	}

	/// <summary>
	/// Shows the heal text and applies the heal as negative damage, only on a living target.
	/// </summary>
	public void HandleHeal(UpdatedCombatChallengeEntity source, UpdatedCombatChallengeEntity target, int amount, string customPrefix = "", string customAffix = "")
	{
		if (target.IsAlive)
		{
			InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(target, customPrefix + " " + amount + " " + customAffix, Color.green);
			target.TakeDamage(-amount);
			target.PlayIdleAnimation(true, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
		}
	}

	public void HandleRevive(UpdatedCombatChallengeEntity source, UpdatedCombatChallengeEntity target, int amount)
	{
		target.HealDamage(amount);
	}

	/// <summary>
	/// First enemy in list order that is alive, has an action, and is neither stunned nor
	/// petrified, so list order decides which enemy AITurnStarted asks first.
	/// </summary>
	protected UpdatedCombatChallengeEntity GetAIWithTurnLeft()
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.IsAlive && !entity.OnPlayerTeam && entity.ActionsLeft > 0 && !entity.Stunned && entity.GetBuff<PetrifyAttackBuff>() == null)
			{
				return entity;
			}
		}
		return null;
	}

	/// <summary>
	/// Same test for player-side units driven by AI, which AITurnStarted serves before enemies.
	/// </summary>
	protected UpdatedCombatChallengeEntity GetPlayerAIWithTurnLeft()
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.OnPlayerTeam && entity.CombatChallengeAI != null && entity.IsAlive && entity.ActionsLeft > 0 && !entity.Stunned && entity.GetBuff<PetrifyAttackBuff>() == null)
			{
				return entity;
			}
		}
		return null;
	}

	/// <summary>
	/// Checks whether any player-side unit can still act; with excludeAIControlled true, AI-run
	/// allies are ignored, so the player phase ends when only those remain.
	/// </summary>
	protected bool PlayerHasActionsLeft(bool excludeAIControlled)
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (excludeAIControlled && entity.CombatChallengeAI != null)
			{
				continue;
			}
			if (entity.OnPlayerTeam && entity.ActionsLeft > 0 && !entity.Stunned && entity.GetBuff<PetrifyAttackBuff>() == null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Routes a click. With an action pending, a valid target is added and the action is paid for
	/// and queued once it needs no more targets; clicking the wheel's own unit cancels the action;
	/// another player unit switches selection. With nothing pending, a hand-controlled player unit
	/// with an action left becomes selected, otherwise a wrong-choice sound plays. Clicks during
	/// dialogs, the Forgive QTE or playback, or on another challenge's entities, are dropped.
	/// </summary>
	private void HandleEntityClicked(UpdatedCombatChallengeEntity updatedCombatChallengeEntity)
	{
		Debug.Log("Entity Clicked!! : " + updatedCombatChallengeEntity);
		if (InstancedMonoBehaviour<DialogSystem>.Instance.IsShown || updatedCombatChallengeEntity.Challenge != this || _isShowingForgive || IsExecutingAction)
		{
			return;
		}
		if (!updatedCombatChallengeEntity.OnPlayerTeam)
		{
			InstancedMonoBehaviour<ChallengeGUI>.Instance.UpdateEnemyHealthBar(updatedCombatChallengeEntity);
		}
		if (IsPlayerTurn)
		{
			if (currentContext != null)
			{
				if (currentContext.NewTargetValidator(currentContext, updatedCombatChallengeEntity))
				{
					InstancedMonoBehaviour<ActionWheel>.Instance.ReturnButton.Hide();
					Debug.Log("Adding new target");
					SoundManager.PlaySound("UI", "final_normal_choice", AudioInfoDatabase.GetChallengeData("TARGET_ADDED").GetSoundVolume());
					currentContext.AddNewTarget(updatedCombatChallengeEntity);
					// Targets that can defend are marked as targeted when picked for a plain
					// attack.
					if (updatedCombatChallengeEntity.canDefend && currentContext.SpellId == "ATTACK")
					{
						Debug.Log("this entity can defend!");
						updatedCombatChallengeEntity.setIstargeted(true);
					}
					InstancedMonoBehaviour<ChallengeObserver>.Instance.OnTargetSelectedForAbility(this, updatedCombatChallengeEntity);
					if (currentContext.NewIsFinished)
					{
						if (currentContext.NewCaster.PlayerControlled)
						{
							Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(currentContext.SpellId);
							// For a finished item action whose caster still has actions, the tap
							// reminder timer starts running.
							if (currentContext.NewCaster.ActionsLeft > 0 && tapReminder != null && ability.ID == "ITEM")
							{
								tapReminder.setRunTimer(true);
							}
							// Spirit is spent only when the action is complete, and a signature
							// skill is marked used only when it costs spirit.
							if (ability != null && ability.SpiritCost > 0)
							{
								Debug.Log(ability.SpiritCost + " " + ability.ID);
								InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveSpirit(ability.SpiritCost);
								if (currentContext.IsSignatureSkill)
								{
									currentContext.NewCaster.UsedSignatureSkill = true;
								}
							}
						}
						AddCurrentContextToExecutionList();
					}
				}
				else if (InstancedMonoBehaviour<ActionWheel>.Instance.Target == updatedCombatChallengeEntity)
				{
					InstancedMonoBehaviour<ActionWheel>.Instance.ReturnButton.Hide();
					InstancedMonoBehaviour<ActionWheel>.Instance.DisplayMainActions();
					currentContext = null;
					UpdateTargetIndicators();
				}
				else if (updatedCombatChallengeEntity.OnPlayerTeam)
				{
					SelectActiveEntity(updatedCombatChallengeEntity);
				}
			}
			else if (updatedCombatChallengeEntity.OnPlayerTeam && updatedCombatChallengeEntity.CombatChallengeAI == null)
			{
				if (updatedCombatChallengeEntity.ActionsLeft > 0)
				{
					if (tapReminder != null)
					{
						tapReminder.setStop(true);
						tapReminder.setRunTimer(false);
						tapReminder.setResetTimer(true);
					}
					SelectActiveEntity(updatedCombatChallengeEntity);
				}
				else
				{
					SoundManager.PlaySound("UI", "choice_wrong", SoundManager.EFFECT_SOUND);
				}
			}
		}
	}

	/// <summary>
	/// Ignored during the Forgive QTE or playback; stunned units show a Stunned text and petrified
	/// units are silently refused. Otherwise the pending action is dropped and the action wheel
	/// opens on the unit.
	/// </summary>
	public void SelectActiveEntity(UpdatedCombatChallengeEntity updatedCombatChallengeEntity)
	{
		if (!_isShowingForgive && !IsExecutingAction)
		{
			if (updatedCombatChallengeEntity.Stunned)
			{
				InstancedMonoBehaviour<DamageTextHandler>.Instance.DisplayText(updatedCombatChallengeEntity, "Stunned", Color.red);
				return;
			}
			if (updatedCombatChallengeEntity.GetBuff<PetrifyAttackBuff>() != null)
			{
				return;
			}
			currentContext = null;
			UpdateTargetIndicators();
			InstancedMonoBehaviour<ActionWheel>.Instance.InitializeOnUnitAndAndDisplayIfNew(updatedCombatChallengeEntity, this);
		}
	}

	/// <summary>
	/// Casts up to 50 units. Hitting an entity routes to HandleEntityClicked; hitting anything else
	/// while an action is pending reselects its caster; hitting nothing hides the wheel and
	/// restarts the tap reminder timer.
	/// </summary>
	private void handleActualInput(Ray ray)
	{
		RaycastHit hit;
		bool newResult = Physics.Raycast(ray, out hit, 50f);
		if (newResult)
		{
			GameObject clicked = hit.collider.gameObject;
			UpdatedCombatChallengeEntity entity = clicked.GetComponent<UpdatedCombatChallengeEntity>();
			if ((bool)entity)
			{
				HandleEntityClicked(entity);
			}
			else if (currentContext != null)
			{
				SoundManager.PlaySound("UI", "woodblock_disabled", AudioInfoDatabase.GetChallengeData("SELECTED_NEW_ACTIVE_ENTITY").GetSoundVolume());
				SelectActiveEntity(currentContext.NewCaster);
			}
		}
		else
		{
			InstancedMonoBehaviour<ActionWheel>.Instance.HideInstant();
			if (tapReminder != null)
			{
				tapReminder.setRunTimer(true);
			}
		}
	}

	/// <summary>
	/// Lets a caller supply the ray; it applies the same UI, negotiation and camera guards as
	/// HandleInput() but not the QTE and Forgive checks.
	/// </summary>
	public void HandleInput(Ray ray)
	{
		if (!InputEnabled)
		{
			return;
		}
		Debug.DrawRay(ray.origin, ray.direction * 100f, Color.red, 10f);
		if (Input.GetMouseButtonDown(0) && InputEnabled && UICamera.hoveredObject == null && UICamera.selectedObject == null && !InstancedMonoBehaviour<NegotiateSystem>.Instance.IsShown && Camera.rect.height >= 0f)
		{
			handleActualInput(ray);
		}
	}

	/// <summary>
	/// Reads clicks through this challenge's camera for all types but NEW_COMIC and QUEST, while
	/// input is enabled and no QTE or Forgive screen shows; clicks over UI or with negotiation open
	/// are ignored.
	/// </summary>
	protected void HandleInput()
	{
		if (CombatChallengeType == ECombatChallengeType.NEW_COMIC || CombatChallengeType == ECombatChallengeType.QUEST || !InputEnabled || InstancedMonoBehaviour<QTEHandler>.Instance.IsShowingQTE || _isShowingForgive)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) && UICamera.hoveredObject == null && UICamera.selectedObject == null && !InstancedMonoBehaviour<NegotiateSystem>.Instance.IsShown && Camera.rect.height >= 0f)
		{
			Ray ray = Camera.ScreenPointToRay(Input.mousePosition);
			handleActualInput(ray);
		}
	}

	/// <summary>
	/// Turns a wheel choice into the pending action. "flee" ends the fight at once, any casing of
	/// "attack" becomes the caster's AttackSkill id, and an ability costing more spirit than held
	/// is refused without feedback. An action needing no targets is paid for and queued
	/// immediately; otherwise the valid targets light up.
	/// </summary>
	public void ActionSelected(string id, UpdatedCombatChallengeEntity caster, bool isSignatureSkill = false)
	{
		if (id.ToLower() == "flee")
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_FLEE));
			return;
		}
		if (id.ToLower() == "ATTACK".ToLower())
		{
			string attackLocalizationKey = caster.AttackSkill;
			id = attackLocalizationKey;
		}
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(id);
		if ((bool)InstancedMonoBehaviour<PlayerInventory>.Instance && ability.SpiritCost > InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit)
		{
			return;
		}
		AbilityContext context = ability.GetContext(caster);
		context.IsSignatureSkill = isSignatureSkill;
		currentContext = context;
		currentContext.Challenge = this;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnAbilitySelected(this, currentContext);
		if (currentContext.NewIsFinished)
		{
			if (currentContext.NewCaster.PlayerControlled)
			{
				Ability ability2 = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(currentContext.SpellId);
				if (ability2 != null && ability2.SpiritCost > 0)
				{
					Debug.Log(ability2.SpiritCost + " " + ability2.ID);
					InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveSpirit(ability2.SpiritCost);
					if (currentContext.IsSignatureSkill)
					{
						currentContext.NewCaster.UsedSignatureSkill = true;
					}
				}
			}
			AddCurrentContextToExecutionList();
		}
		else
		{
			UpdateTargetIndicators();
		}
	}

	/// <summary>
	/// Shows an entity's indicator only when a pending action exists and accepts that entity as a
	/// target; entities without an indicator are skipped.
	/// </summary>
	private void UpdateTargetIndicators()
	{
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.TargetIndicator == null)
			{
				continue;
			}
			if (currentContext == null)
			{
				entity.TargetIndicator.SetActive(false);
			}
			else if (currentContext.NewTargetValidator(currentContext, entity))
			{
				entity.TargetIndicator.SetActive(true);
			}
			else
			{
				entity.TargetIndicator.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Plays the head of the queue. A flagged re-sort happens first unless the head itself affects
	/// turn order. Heads whose caster is dead, silenced, stunned or skipping are dropped through
	/// EndTurn and the next is tried. Dead targets are handled by a new AI decision or by
	/// retargeting, then the context runs and is removed; contextFinished calls back here for the
	/// next one. An empty queue decides loss, win or a new round.
	/// </summary>
	protected virtual void ExecuteNextContextInExecutionList()
	{
		if (currentCombatContextsList != null && currentCombatContextsList.Count > 0)
		{
			aiIsExecuting = true;
			AbilityContext next = currentCombatContextsList[0];
			if (!next.EffectsTurnSequence && contextListNeedsSorting && currentCombatContextsList.Count > 1)
			{
				currentCombatContextsList.Sort(new AbilityContextSorter());
				Debug.Log("********************* Execution List Sorted Start ********************");
				for (int j = 0; j < currentCombatContextsList.Count; j++)
				{
					Debug.Log(j + ": " + currentCombatContextsList[j].ToString());
				}
				Debug.Log("********************* Execution List Sorted End ********************");
				next = currentCombatContextsList.First();
				contextListNeedsSorting = false;
			}
			if (next.SkipTurn || !next.NewCaster.IsAlive || next.NewCaster.IsSilenced || next.NewCaster.Stunned)
			{
				EndTurn(next.NewCaster, next.UsesTurn);
				currentCombatContextsList.RemoveAt(0);
				ExecuteNextContextInExecutionList();
				return;
			}
			if (next.TargetCount > 0)
			{
				foreach (UpdatedCombatChallengeEntity target in next.NewAllTargets())
				{
					if (target.IsAlive)
					{
						continue;
					}
					if (next.NewCaster.CombatChallengeAI != null)
					{
						// When any target is already dead, an AI caster replaces the whole context
						// with a new DoTurn decision, which does not change the ActionsLeft count.
						// A null decision drops the context as a skipped one.
						AbilityContext decision = next.NewCaster.CombatChallengeAI.DoTurn();
						if (decision == null)
						{
							EndTurn(next.NewCaster, next.UsesTurn);
							currentCombatContextsList.RemoveAt(0);
							ExecuteNextContextInExecutionList();
							return;
						}
						next = decision;
					}
					else if (next.NewCaster.OnPlayerTeam)
					{
						// Dead targets of a player action are swapped in order for alive enemies.
						// Example: targets [A dead, B alive, C dead] with alive enemies [X, Y]
						// become [X, B, Y]; replacement stops when either list runs out.
						List<UpdatedCombatChallengeEntity> list = GetEntities(false).ToList();
						List<UpdatedCombatChallengeEntity> allTargets = next.NewAllTargets();
						if (allTargets != null && allTargets.Count > 0 && list != null && list.Count > 0)
						{
							bool done = false;
							int indexEntity = 0;
							int indexTarget = 0;
							int counter = 0;
							while (!done || counter++ > 100)
							{
								if (indexEntity >= list.Count || indexTarget >= allTargets.Count)
								{
									done = true;
									break;
								}
								if (!allTargets[indexTarget].IsAlive)
								{
									allTargets[indexTarget] = list[indexEntity++];
								}
								indexTarget++;
							}
						}
					}
					// Only the first dead target found triggers this handling; the loop then
					// stops.
					break;
				}
			}
			// Contexts that affect turn order flag the queue for a re-sort before the next pick.
			if (next.EffectsTurnSequence)
			{
				contextListNeedsSorting = true;
			}
			Debug.Log("Executing context for " + next.NewCaster.Name + " with Ability: " + next.SpellId);
			if (!next.NewCaster.OnPlayerTeam)
			{
				InstancedMonoBehaviour<ChallengeGUI>.Instance.UpdateEnemyHealthBar(next.NewCaster);
			}
			else if (next.NewCaster.OnPlayerTeam && next.TargetCount == 1 && !next.NewGetTarget(0).OnPlayerTeam)
			{
				InstancedMonoBehaviour<ChallengeGUI>.Instance.UpdateEnemyHealthBar(next.NewGetTarget(0));
			}
			// The caster turns toward its first target, except for the two spells listed.
			if (next.NewGetTarget(0) != null && next.SpellId != "NATE_PROTECT" && next.SpellId != "SWISS_MACHINE_RUN_OVER")
			{
				next.NewCaster.LookAtPoint(next.NewGetTarget(0).transform.position);
			}
			ExecuteContext(next);
			InstancedMonoBehaviour<ChallengeObserver>.Instance.OnNewTurn(this, false);
			currentCombatContextsList.RemoveAt(0);
		}
		else
		{
			Debug.Log("Execution List exhausted and no one ended the challenge or started a new turn cycle.");
			if (TeamUnitsLeft(true) <= 0)
			{
				StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_LOSS));
			}
			else if (TeamUnitsLeft(false) <= 0)
			{
				StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
			}
			else
			{
				StartCoroutine(TurnEnded());
			}
		}
	}

	/// <summary>
	/// Builds and runs an ability directly with the given targets, outside the queue and without
	/// spirit or action checks; an empty SpellId is filled with the requested id.
	/// </summary>
	public void ExecuteNonCombatAbility(string abilityId, UpdatedCombatChallengeEntity caster, params UpdatedCombatChallengeEntity[] targets)
	{
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(abilityId);
		AbilityContext newContext = ability.GetContext(caster);
		newContext.Challenge = this;
		UpdatedCombatChallengeEntity[] array = targets;
		foreach (UpdatedCombatChallengeEntity target in array)
		{
			newContext.AddNewTarget(target);
		}
		if (newContext.SpellId == string.Empty)
		{
			newContext.SpellId = abilityId;
		}
		newContext.Execute();
	}

	/// <summary>
	/// Non-signature, turn-using actions cost one action and are queued; when no hand-controlled
	/// player unit can still act, the AI phase starts and the whole round plays. Signature skills
	/// and free actions run at once instead. Either way the pending action is cleared.
	/// </summary>
	public void AddCurrentContextToExecutionList()
	{
		if (currentContext == null)
		{
			return;
		}
		if (currentCombatContextsList == null)
		{
			currentCombatContextsList = new List<AbilityContext>();
		}
		if (!currentContext.IsSignatureSkill && currentContext.UsesTurn)
		{
			currentContext.NewCaster.ActionsLeft--;
			currentCombatContextsList.Add(currentContext);
			// A player unit's aura is hidden once it has spent its action.
			if (currentContext.NewCaster.OnPlayerTeam)
			{
				currentContext.NewCaster.HideAura();
			}
			if (PlayerHasActionsLeft(true))
			{
				currentContext = null;
				UpdateTargetIndicators();
				return;
			}
			currentContext = null;
			UpdateTargetIndicators();
			AITurnStarted();
		}
		else
		{
			if (currentContext.IsSignatureSkill)
			{
				Debug.Log(":) :) ..... Signature Skill Executed: " + currentContext.SpellId + " .... :) :) ");
			}
			ExecuteContext(currentContext);
			currentContext = null;
			UpdateTargetIndicators();
		}
	}

	/// <summary>
	/// Plays a context and clears the pending action; contextFinished receives the callback when it
	/// is done. While WaitExecutingContext is set, the call is retried from ContextWait.
	/// </summary>
	public void ExecuteContext(AbilityContext abilityContext)
	{
		if (WaitExecutingContext)
		{
			StartCoroutine(ContextWait(abilityContext));
			return;
		}
		IsExecutingAction = true;
		if (abilityContext.Challenge == null)
		{
			abilityContext.Challenge = this;
		}
		abilityContext.Execute(contextFinished);
		currentContext = null;
		UpdateTargetIndicators();
	}

	private IEnumerator ContextWait(AbilityContext abilityContext)
	{
		while (WaitExecutingContext)
		{
			yield return new WaitForSeconds(0.25f);
		}
		ExecuteContext(abilityContext);
	}

	/// <summary>
	/// Replay also returns the music to the pre-battle track.
	/// </summary>
	protected override void replayPressedAdventure()
	{
		base.replayPressedAdventure();
		InstancedMonoBehaviour<SoundManager>.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").FadeToClip(SoundtrackBeforeChallenge, SoundtrackVolueBeforeChallenge);
	}

	/// <summary>
	/// Runs after every context: records it with the observer, marks item slots used, logs
	/// analytics, then decides what comes next. Losses are checked before wins, so a hit that
	/// empties both sides counts as a loss. A player's signature or free action returns control to
	/// the player; a player's turn-using action with an empty queue ends the round; everything else
	/// plays the next queued context.
	/// </summary>
	protected virtual void contextFinished(AbilityContext obj)
	{
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(obj.SpellId);
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnAbilityExecuted(this, obj);
		IsExecutingAction = false;
		if (aiIsExecuting)
		{
			aiIsExecuting = false;
		}
		if (obj is ItemAbilityContext)
		{
			ItemAbilityContext itemAbilityContext = (ItemAbilityContext)obj;
			if (itemAbilityContext.WasUsed)
			{
				// A used item marks its equipped slot by index.
				InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItemsUsed[itemAbilityContext.ItemIndex] = true;
				Debug.Log("Removing item: " + itemAbilityContext.Item.Name);
			}
			UnityAnalyticsWrapper.CustomEvent("PotionUsed", new Dictionary<string, object>
			{
				{
					"Name",
					itemAbilityContext.Item.ToString()
				},
				{ "SceneName", Application.loadedLevelName },
				{ "ChallengeName", base.name }
			});
		}
		else if (obj.NewCaster.OnPlayerTeam)
		{
			UnityAnalyticsWrapper.CustomEvent("AbilityUsed", new Dictionary<string, object>
			{
				{ "Name", ability.LocalizedName },
				{ "SceneName", Application.loadedLevelName },
				{ "ChallengeName", base.name }
			});
		}
		if (TeamUnitsLeft(true) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_LOSS));
		}
		else if (TeamUnitsLeft(false) <= 0)
		{
			StartCoroutine(EndChallenge(ChallengeOutcome.PLAYER_WIN));
		}
		else if (obj.NewCaster.OnPlayerTeam && (obj.IsSignatureSkill || !obj.UsesTurn || currentCombatContextsList.Count <= 0))
		{
			if (!obj.IsSignatureSkill && obj.UsesTurn)
			{
				StartCoroutine(TurnEnded());
			}
		}
		else
		{
			ExecuteNextContextInExecutionList();
		}
	}

	/// <summary>
	/// Fleeing is offered only when allowed and every alive enemy is stunned; with no alive enemies
	/// the count is 0, so it is allowed too.
	/// </summary>
	public virtual bool IsFleeAvailable()
	{
		return CanFlee && GetEntities(false).Count((UpdatedCombatChallengeEntity x) => !x.Stunned) == 0;
	}

	/// <summary>
	/// Collects alive entities that relatedTo counts as friendly through its IsFriendly; null
	/// entries are skipped.
	/// </summary>
	public List<UpdatedCombatChallengeEntity> GetAliveAllies(UpdatedCombatChallengeEntity relatedTo)
	{
		List<UpdatedCombatChallengeEntity> result = new List<UpdatedCombatChallengeEntity>();
		if (relatedTo == null)
		{
			Debug.LogError("RELATED TO IS NULL");
		}
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if ((bool)entity && relatedTo.IsFriendly(entity) && entity.IsAlive)
			{
				result.Add(entity);
			}
		}
		return result;
	}

	/// <summary>
	/// Collects alive entities that relatedTo does not count as friendly.
	/// </summary>
	public List<UpdatedCombatChallengeEntity> GetAliveEnemies(UpdatedCombatChallengeEntity relatedTo)
	{
		List<UpdatedCombatChallengeEntity> result = new List<UpdatedCombatChallengeEntity>();
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (!relatedTo.IsFriendly(entity) && entity.IsAlive)
			{
				result.Add(entity);
			}
		}
		return result;
	}

	/// <summary>
	/// Finishes a unit's action without playing it: takes one action when usesTurn, and clears the
	/// pending action and busy flags so input can resume.
	/// </summary>
	public void EndTurn(UpdatedCombatChallengeEntity owner, bool usesTurn = true)
	{
		if (usesTurn)
		{
			owner.ActionsLeft--;
		}
		aiIsExecuting = false;
		currentContext = null;
		IsExecutingAction = false;
		UpdateTargetIndicators();
	}

	/// <summary>
	/// Builds an item action from the ITEM ability. Items used on selection target their user right
	/// away; a finished item action runs at once rather than being queued, otherwise the valid
	/// targets light up.
	/// </summary>
	public void ItemSelected(UpdatedCombatChallengeEntity caster, Item item, int itemIndex)
	{
		currentContext = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("ITEM").GetContext(caster);
		((ItemAbilityContext)currentContext).Item = item;
		currentContext.Challenge = this;
		((ItemAbilityContext)currentContext).ItemIndex = itemIndex;
		Debug.Log(item.UsedOnSelected + " " + currentContext.NewIsFinished);
		if (item.UsedOnSelected)
		{
			currentContext.AddNewTarget(caster);
		}
		if (currentContext.NewIsFinished)
		{
			if (currentContext.NewCaster.PlayerControlled)
			{
				Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(currentContext.SpellId);
				if (ability != null && ability.SpiritCost > 0)
				{
					Debug.Log(ability.SpiritCost + " " + ability.ID);
					InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveSpirit(ability.SpiritCost);
					if (currentContext.IsSignatureSkill)
					{
						currentContext.NewCaster.UsedSignatureSkill = true;
					}
				}
			}
			InstancedMonoBehaviour<ActionWheel>.Instance.ReturnButton.Hide();
			ExecuteContext(currentContext);
		}
		else
		{
			UpdateTargetIndicators();
		}
	}

	/// <summary>
	/// Registers a unit mid-fight without resetting its actions or marking it as a clone, so
	/// EndChallenge leaves its object in place.
	/// </summary>
	public void AddEntity(UpdatedCombatChallengeEntity e)
	{
		e.IsDefending = false;
		e.Challenge = this;
		if (e.CombatChallengeAI != null)
		{
			e.CombatChallengeAI.Initialize(e, this);
		}
		CombatChallengeEntities.Add(e);
	}

	/// <summary>
	/// Brings every downed player unit back by passing -1 to TakeDamage, the same negative-damage
	/// path HandleHeal uses, and replays its idle animation.
	/// </summary>
	public void HealDeadPlayers()
	{
		Debug.Log("Healing dead players");
		foreach (UpdatedCombatChallengeEntity entity in CombatChallengeEntities)
		{
			if (entity.OnPlayerTeam && !entity.IsAlive)
			{
				entity.TakeDamage(-1);
				entity.PlayIdleAnimation(false, false, 0.1f, false, PlayMode.StopSameLayer, QueueMode.CompleteOthers);
			}
		}
	}

	/// <summary>
	/// Opens a negotiation line if one is available, hiding the action wheel and combat GUI;
	/// endNegotiate shows the GUI again when the system calls back. The line is marked played
	/// before it starts.
	/// </summary>
	public void StartNegotiate()
	{
		NegotiateData negotiateData = NegotiateData;
		if ((bool)negotiateData)
		{
			NegotiateLine line = negotiateData.GetLine();
			if (line != null)
			{
				InstancedMonoBehaviour<ActionWheel>.Instance.HideInstant();
				InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(false);
				line.HasAlreadyPlayed = true;
				InstancedMonoBehaviour<NegotiateSystem>.Instance.StartNegotiate(line, endNegotiate);
			}
		}
		else
		{
			Debug.Log("*********NO NEGOTIATE DATA!!!********");
		}
	}

	private void endNegotiate(NegotiateLine line)
	{
		InstancedMonoBehaviour<ChallengeGUI>.Instance.gameObject.SetActive(true);
	}
}
