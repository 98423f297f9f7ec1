using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prilatix.SoundClip;

public class UpdatedCombatChallengeEntity_Eggsack : UpdatedCombatChallengeEntity
{
	public bool canBeTarget = false;
	public int healthChangeStage1;
	public int healthChangeStage2; 

	private bool stage1 = true; //switch stage when stock of insects become 0 or 50% of the total insects pops out
	private bool stage2 = false;

	public float probabilityEnnemySecondSpot = 0.75f;
	public float probabilityEnnemyThirdSpot = 0.5f;
	private int currentStageIndex = 0;

	public List<EggsackStages> Stages;

	private EggsackStages currentStage;

	#region Override

	public override IEnumerator PlaySpellCastEffect (Ability ability)
	{
		yield break;
	}

	public IEnumerator SpawnInsectSpellCastEffect (Ability ability)
	{
		// Only this path plays the real cast effect, since the override above suppresses it for
		// ordinary casts.
		return base.PlaySpellCastEffect (ability);
	}

	#endregion

	#region Unity

	public void Start ()
	{
		base.Start ();
		int totalLifeBossCapsule = Health;
		// Stage thresholds sit at two thirds and one third of starting health. With 90 health,
		// stage 1 begins at 90 - 30 = 60 and stage 2 at 60 - 30 = 30.
		healthChangeStage1 = totalLifeBossCapsule - ((int)Mathf.Ceil ((float)totalLifeBossCapsule / 3));
		healthChangeStage2 = healthChangeStage1 - ((int)Mathf.Ceil ((float)healthChangeStage1 / 2));

		foreach (EggsackStages stageContent in Stages) {
			// Stock has to be split among components before updateStage indexes into it.
			stageContent.distributionOfInsectsPerComponents ();
		}

		// Throws if Stages is empty.
		currentStage = Stages [currentStageIndex];
	}

	public override void PlayDamageTakenAnimationAndTurnTowards(int damage, Vector3 turnTowards)
	{
		Animation.Stop();

		if (IsAlive)
		{
			bool test = damage >= MaxHealth /2;
			Debug.Log ("damage condition : " + test + " critical hit : " + criticalHit);
			//Play Hit animation
			if (hitByBurst && Animation[AnimationData.GetHeavyHit ()] != null)
			{
				//Heavy flinch for strong attacks - more than 50% of its max health
				Debug.Log ("Damage : " + damage);
				hitByBurst = false;
				PlayAnimation(AnimationData.GetHeavyHit(), false);
				float animationLength = Animation[AnimationData.GetHeavyHit ()].length;
				if (!IsPetrified)
				{
					LookAtPointSmooth(turnTowards);
				}
				PlayIdleAnimation(true, true, 0.1f, true);
			}
			else
			if ((damage >= MaxHealth/2 || criticalHit) && Animation [AnimationData.GetHeavyHit ()] != null)
			{
				//Heavy flinch for strong attacks - more than 50% of its max health
				criticalHit = false;
				PlayAnimation(AnimationData.GetHeavyHit(), false);
				float animationLength = Animation[AnimationData.GetHeavyHit ()].length;
				if (!IsPetrified)
				{
					LookAtPointSmooth(turnTowards);
				}
				PlayIdleAnimation(true, true, 0.1f, true);
			}
			else if (GetAnimation(AnimationData.GetLightHit ()) != null)
			{
				//Normal flinch
				Debug.Log("Damage : " + damage);
				PlayAnimation(AnimationData.GetLightHit(), false);
				float animationLength = GetAnimationLength(AnimationData.GetLightHit ());
				if (!IsPetrified)
				{
					LAHelpers.ExecuteIn(animationLength * 0.95F,() =>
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
				if (IsAlive && !IsPetrified)
				{
					LookAtPointSmooth(turnTowards);
				}
				PlayIdleAnimation(true, true, 0.1f, true);
			}
		}
		else
		{
			//This is the last hit...
			PlayAnimation(AnimationData.GetLightHit(), false);
			LAHelpers.ExecuteIn(GetAnimationLength(AnimationData.GetLightHit ()), () => { PlayIdleAnimation(true, false, 0.1f);});
		}
	}

	public override void PlayDamageTakenAnimation(int damage)
	{
		Animation.Stop();

		if (IsAlive)
		{
			bool test = damage >= MaxHealth /2;
			Debug.Log ("damage condition : " + test + " critical hit : " + criticalHit);
			//Play Hit animation
			if (hitByBurst && Animation[AnimationData.GetHeavyHit ()] != null)
			{
				//Heavy flinch for strong attacks - more than 50% of its max health
				PlayAnimation(AnimationData.GetHeavyHit(), false);
				hitByBurst = false;
			}
			else
			if ((damage >= MaxHealth/2 || criticalHit) && Animation [AnimationData.GetHeavyHit ()] != null)
			{
				//Heavy flinch for strong attacks - more than 50% of its max health
				Debug.Log("test play heavyhit");
				PlayAnimation(AnimationData.GetHeavyHit(), false);
				criticalHit = false;
			}
			else
			{
				PlayAnimation(AnimationData.GetLightHit(), false);
			}

			PlayIdleAnimation(true, true, 0.1f, true);
		}
		else
		{
			//This is the last hit...
			PlayAnimation(AnimationData.GetLightHit(), false);
			LAHelpers.ExecuteIn(GetAnimationLength(AnimationData.GetLightHit ()), () => { PlayIdleAnimation(true, false, 0.1f);});
		}
	}

	public void Update()
	{

		//Stage is finished and there are still stages left in the list
		if (currentStage != null && currentStage.currentIndexStockInsects < 0 && currentStageIndex < Stages.Count - 1) {

			currentStageIndex++;
			currentStage = Stages [currentStageIndex];
			if (currentStageIndex == 1) {
				Health = healthChangeStage1;
				stage1 = false;
				stage2 = true;
			} else {
				Health = healthChangeStage2;
				stage2 = false;
			}

			Debug.Log ("Neeew stage : " + currentStageIndex);
		}
		//Check that the health is not equal to 0 but there are no stages left
		else if (currentStageIndex == Stages.Count -1 && currentStage.currentIndexStockInsects < 0) {
			// Once the last stage is out of insects, health is forced to zero so the sack dies.
			Health = 0;
		}
		//When stage increment must happend 
		else if (Health <= healthChangeStage1 || 
			Health <= healthChangeStage2) {

			// Health checks compare against both thresholds; stage2 is tested again so only one
			// stage is advanced per frame.
			if (Health > 0) //Health shoul not be 0 - that's the last stage my friend
			{
				if (stage1 || stage2) {

					if (stage1) {
						stage1 = false;
						stage2 = true;
						currentStage.changeStage ();
						currentStageIndex++;
						currentStage = Stages [currentStageIndex];
						Debug.Log ("New stage : " + currentStageIndex);
					} else if (stage2 && Health <= healthChangeStage2) {
						stage2 = false;
						currentStage.changeStage ();
						currentStageIndex++;
						currentStage = Stages [currentStageIndex];
						Debug.Log ("New stage : " + currentStageIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Left empty so the egg sack can never be rushed.
	/// </summary>
	public override void ActivateRush(int rushSpeed, int rushTurnCount = 1, bool showEffect = true)
	{
	}

	#endregion

	public void newInsect()
	{
		currentStage.updateStage ();
	}
}

#region "Egg Sack Stages & other structure"

[System.Serializable]
public class EggsackStages
{
	public List<GameObject> Components;
	public int NumberOfInsects;

	private int[] NumberOfInsectsPerComponents;
	public int currentIndexStockInsects;

	public void distributionOfInsectsPerComponents() //the stock of insect in each capsule components
	{
		int stockInsect = NumberOfInsects;
		int numberComponents = Components.Count;
		int iterateStock = 0;

		NumberOfInsectsPerComponents = new int[numberComponents];

		// Spreads stock front to back using the ceiling of remaining stock over remaining
		// components. Ten insects over three components gives 4, 3, 3. If there are fewer insects
		// than components, every slot stays 0.
		while (stockInsect >= numberComponents && numberComponents > 0)
		{
			NumberOfInsectsPerComponents[iterateStock] = Mathf.CeilToInt ((float)stockInsect / (float)numberComponents); 
			stockInsect -= NumberOfInsectsPerComponents[iterateStock];
			numberComponents--;
			iterateStock++;
		}
			
		// Throws when Components is empty, because the array has no first element.
		Debug.Log ("Stock of Insects for this stage : " + NumberOfInsects + "\nDistribution : " + NumberOfInsectsPerComponents [0]);
	}

	//Active components on stock - if there is no insect to spawn component don't active
	public void changeStage() //deactivate all components and if number of insects == 0 for the current stage : put the index to -1 
							  //this will be cause the change of stage in update in UC_ET_Eggsack component
	{

		foreach (GameObject go in Components) {
			go.SetActive (false);
		}


		if (NumberOfInsects == 0) {
			// An index of -1 tells the egg sack's Update that this stage is finished.
			currentIndexStockInsects = -1; //if there is no more insect to spawn, the stage is owr, change stage.
		} 
	}

	//New insect called in the UpdatedCombatChallengeEntity_Eggsack
	public void updateStage()
	{
		// currentIndexStockInsects must be a valid component index. A value of -1 or one past the
		// end throws here.
		if (NumberOfInsectsPerComponents [currentIndexStockInsects] > 0) {
			NumberOfInsectsPerComponents [currentIndexStockInsects]--;
			NumberOfInsects--;
			if (NumberOfInsectsPerComponents [currentIndexStockInsects] == 0) {
				// An emptied component is hidden and the next one takes over.
				Components [currentIndexStockInsects].SetActive (false);
				currentIndexStockInsects++;
				if (NumberOfInsects == 0) {
					changeStage ();
				}
			}
		}
	}
}

#endregion
