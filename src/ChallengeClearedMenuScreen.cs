/*
 * Shows the post-battle results. Display stores the XP and gem rewards, prepares one
 * ChallengeClearedPCResultBar per character and starts DisplayResultsAnimation. That coroutine
 * counts up XP, plays the bars and counts up gems, and each stage sets OnMousePressed, so a click
 * either hurries the current stage or skips a wait. A final click calls Finish, which runs the
 * caller's callback, reports the outcome to ChallengeObserver, calls HealDeadPlayers and hides the
 * screen. Item rewards go through UpdateItem and the Give helpers into PlayerInventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeClearedMenuScreen : InstancedMonoBehaviour<ChallengeClearedMenuScreen>
{
	public UISprite RewardIconSprite;
	public UILabel ItemNameLabel;
	public UILabel ExperiencePointsLabel;
	public UILabel GemAmountLabel;
	public UIPanel Panel;
	public int XpGained;
	public int GemsRewarded = 0;
	public Action OnMousePressed;
	public ChallengeClearedPCResultBar NateBar;
	public ChallengeClearedPCResultBar TlobBar;
	public ChallengeClearedPCResultBar MyaBar;
	public ChallengeClearedPCResultBar IxvanixBar;
	public Action OnFinished;
	/// <summary>
	/// A click during a count-up sets this, so DisplayCountUp leaves its loop and jumps to the end
	/// value.
	/// </summary>
	private bool finishCounting = false;
	private UpdatedCombatChallenge challenge;

	private bool giveNateXp = false;
	private bool giveTlobXp = false;
	private bool giveMyaXp = false;
	private bool giveIxvaNixXp = false;
	private bool gotItem = false;
	public GameObject gemEffect;
	
	/// <summary>
	/// Bars of characters receiving XP, in display order; filled by Display and emptied by Finish.
	/// </summary>
	private List<ChallengeClearedPCResultBar> barsToDisplay = new List<ChallengeClearedPCResultBar>();

	private void Start()
	{
		// The panel starts invisible; DisplayResultsAnimation fades it in.
		Panel.alpha = 0;
		RewardIconSprite.spriteName = "icon_gem_small";
		NateBar.PlayerCharacterOwner = InstancedMonoBehaviour<PlayerTeam>.Instance.Nate;
		TlobBar.PlayerCharacterOwner = InstancedMonoBehaviour<PlayerTeam>.Instance.Tlob;
		MyaBar.PlayerCharacterOwner = InstancedMonoBehaviour<PlayerTeam>.Instance.Mya;
		IxvanixBar.PlayerCharacterOwner = InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix;

		if (gemEffect != null)
		{
			gemEffect.SetActive(false);
		}

		var instancedChallengeClearedMenu = ChallengeClearedMenuScreen.Instance;
	}

	/// <summary>
	/// A click does nothing unless a stage of the results sequence has set OnMousePressed, and each
	/// stage puts in its own handler.
	/// </summary>
	void OnClick()
	{
		if (OnMousePressed != null)
		{
			SoundManager.PlaySound("UI", "woodblock", AudioInfoDatabase.GetGeneralData("CHALLENGE_CLEARED_SCREEN_CLICK").GetSoundVolume());
			OnMousePressed();
		}
	}
		
	/// <summary>
	/// All four bars get the XP and trait through SetNewResult, but only those whose flag is true
	/// are activated and stacked 80 units apart from y = 110. Three bars sit at 110, 30 and -50.
	/// </summary>
	public void Display(int xpGained, UpdatedCombatChallenge challenge, TriggerActionMessageGiveItem.ItemType itemReward, string rewardData, Trait.TraitType giveNateTrait, Trait.TraitType giveTlobTrait, Trait.TraitType giveMyaTrait, Trait.TraitType giveIxvanixTrait, Action onFinished, int gemReward, bool giveNateXP = true, bool giveTlobXP = true, bool giveMyaXP = true, bool giveIxvanixXP = true) 
	{
		XpGained = xpGained;
		giveNateXp = giveNateXP;
		giveTlobXp = giveTlobXP;
		giveMyaXp = giveMyaXP;
		giveIxvaNixXp = giveIxvanixXP;

		if (giveNateXp)
		{
			barsToDisplay.Add(NateBar);
		}
		NateBar.SetNewResult(XpGained, giveNateTrait);

		if (giveTlobXp)
		{
			barsToDisplay.Add(TlobBar);
		}
		TlobBar.SetNewResult(XpGained, giveTlobTrait);

		if (giveMyaXp)
		{
			barsToDisplay.Add(MyaBar);
		}
		MyaBar.SetNewResult(XpGained, giveMyaTrait);

		if (giveIxvanixXP)
		{
			barsToDisplay.Add(IxvanixBar);
		}
		IxvanixBar.SetNewResult(XpGained, giveIxvanixTrait);
	
		RewardIconSprite.alpha = 0;

		for (int i = 0; i < barsToDisplay.Count; ++i)
		{
			barsToDisplay[i].gameObject.SetActive(true);
			barsToDisplay[i].transform.localPosition = new Vector3(0, 110 - i*80, 0);
		}
		
		this.challenge = challenge;
		// Cleared so that a click before the animation's first stage does nothing.
		OnMousePressed = null;
		OnFinished = onFinished;
		ExperiencePointsLabel.text = "0";
		GemsRewarded = gemReward;
		GemAmountLabel.text = "0";

		this.gameObject.SetActive(true);

		StartCoroutine(DisplayResultsAnimation());
	}

	/// <summary>
	/// Polls every 0.05 s and ends after delay seconds or at the first click, whichever comes
	/// first; with delay 1 that is at most 20 polls. It takes over OnMousePressed, so the caller
	/// sets its own handler again afterwards.
	/// </summary>
	private IEnumerator WaitOrUntilMouse(float delay)
	{
		bool pressed = false;
		OnMousePressed = () => { pressed = true; };

		float waitTime = 0f;
		while (true)
		{
			yield return new WaitForSeconds(0.05f);
			waitTime += 0.05f;
			if (waitTime >= delay)
			{
				break;
			}

			if (pressed)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Writes the lerped value each frame: counting 0 to 200 over 1 s shows 100 at half a second. A
	/// click ends the loop early, and the last line writes endValue either way. For the gem label
	/// it also fades in and punches the reward icon and shows the gem effect for 1.2 s.
	/// </summary>
	private IEnumerator DisplayCountUp(UILabel label, int beginValue, int endValue, float timeToRun = 1)
	{
		float timer = 0;

		while (timer < timeToRun)
		{
			label.text = ((int)Mathf.Lerp(beginValue, endValue, timer/timeToRun)).ToString();
			iTween.PunchScale(label.gameObject, Vector3.one*0.5f, 0.1f);

			if (finishCounting)
			{
				break;
			}

			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		if (label == GemAmountLabel)
		{
			TweenAlpha.Begin(RewardIconSprite.gameObject, 1, 1);
			yield return new WaitForSeconds(0.2f);

			iTween.PunchScale(RewardIconSprite.gameObject, Vector3.one*0.5f, 1f);

			if (gemEffect != null)
			{
				gemEffect.SetActive(true);
				yield return new WaitForSeconds(1.2f);
				gemEffect.SetActive(false);
			}
		}

		label.text = endValue.ToString();
	}
	
	/// <summary>
	/// Runs the stages in order: fade the panel in, count XP, animate the bars, count gems, then
	/// wait for a click to Finish. Within a stage a click speeds it up; between stages a click cuts
	/// short a wait of at most 1 s.
	/// </summary>
	private IEnumerator DisplayResultsAnimation()
	{
		yield return new WaitForSeconds(0.75f);
		TweenAlpha.Begin(Panel.gameObject, 0.4f, 1f);
		yield return new WaitForSeconds(0.5f);

		OnMousePressed = () => { finishCounting = true; };
		yield return StartCoroutine(DisplayCountUp(ExperiencePointsLabel, 0, XpGained));

		yield return WaitOrUntilMouse(1f);
		
		// HaltAnimation is static, so this one click ends the fill animation on every bar at once.
		OnMousePressed = () => { ChallengeClearedPCResultBar.HaltAnimation = true; };
		NateBar.DisplaySetResult();
		TlobBar.DisplaySetResult();
		MyaBar.DisplaySetResult();
		IxvanixBar.DisplaySetResult();

		yield return WaitOrUntilMouse(1f);

		OnMousePressed = () => { finishCounting = true; };
		yield return StartCoroutine(DisplayCountUp(GemAmountLabel, 0, GemsRewarded));
		OnMousePressed = null;

		yield return new WaitForSeconds(0.1f);
		
		yield return WaitOrUntilMouse(1f);

		// The screen stays up until the player clicks, which calls Finish.
		OnMousePressed = Finish;
	}
	
	/// <summary>
	/// The challenge is reported to ChallengeObserver and its dead players healed before the field
	/// is cleared, so these steps must keep their order. Finish then hides the shown bars, clears
	/// HaltAnimation for the next screen and deactivates itself; Display must run again before
	/// another showing.
	/// </summary>
	private void Finish()
	{
		OnMousePressed = null;
		Panel.alpha = 0;
		if (OnFinished != null)
		{
			OnFinished();
		}
		OnFinished = null;
		
		InstancedMonoBehaviour<ChallengeObserver>.Instance.OnEndedPostClearedScreen( challenge, challenge.FinalOutcome );
		
		challenge.HealDeadPlayers();
		challenge = null;
		
		bool aPlayerHitMaxLevel = PlayerCharacter.Nate.Level == PlayerCharacter.MAX_CHARACTER_LEVEL  
									|| PlayerCharacter.Tlob.Level == PlayerCharacter.MAX_CHARACTER_LEVEL;
		if (PlayerCharacter.Mya != null)
		{
			aPlayerHitMaxLevel = aPlayerHitMaxLevel || PlayerCharacter.Mya.Level == PlayerCharacter.MAX_CHARACTER_LEVEL;
		}
		if (PlayerCharacter.Ixvanix != null)
		{
			aPlayerHitMaxLevel = aPlayerHitMaxLevel || PlayerCharacter.Ixvanix.Level == PlayerCharacter.MAX_CHARACTER_LEVEL;	
		}
		if (aPlayerHitMaxLevel)
		{
			
		}
		
		for (int i = 0; i < barsToDisplay.Count; ++i)
		{
			barsToDisplay[i].gameObject.SetActive(false);
		}
		barsToDisplay.Clear();

		ChallengeClearedPCResultBar.HaltAnimation = false;

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the icon and name to the no-item state, then grants one reward by type.
	/// EQUIPMENT_ITEM treats rewardData as a comma-separated list of IDs and draws ten times with
	/// repetition; an ID missing from ItemDatabase is logged and skipped.
	/// </summary>
	private void UpdateItem(TriggerActionMessageGiveItem.ItemType itemReward, string rewardData)
	{
		gotItem = false;
		RewardIconSprite.spriteName = string.Empty;
		ItemNameLabel.text = LocalizationData.GetData("XPScreen_NoItem");
		switch (itemReward)
		{
			case TriggerActionMessageGiveItem.ItemType.HEALING_POTION:
				GiveItemAndUpdateRewardIcon(new HealingPotionSmall());
				break;
			case TriggerActionMessageGiveItem.ItemType.REVIVE_POTION:
				GiveItemAndUpdateRewardIcon(new RevivePotionSmall());
				break;
			case TriggerActionMessageGiveItem.ItemType.SPIRIT_POTION:
				GiveItemAndUpdateRewardIcon(new SpiritPotionSmall());
				break;
			case TriggerActionMessageGiveItem.ItemType.HEALING_POTION_ALL:
				GiveItemAndUpdateRewardIcon(new HealingPotionAllSmall());
				break;
			case TriggerActionMessageGiveItem.ItemType.RANDOM_POTION_SMALL:
				RandomPotionType(true, false, false);
				break;
			case TriggerActionMessageGiveItem.ItemType.RANDOM_POTION_MEDIUM:
				RandomPotionType(false, true, false);
				break;
			case TriggerActionMessageGiveItem.ItemType.RANDOM_POTION_LARGE:
				RandomPotionType(false, false, true);
				break;
			case TriggerActionMessageGiveItem.ItemType.RANDOM_POTION_MEDIUM_LARGE:
				RandomPotionType(false, true, true);
				break;
			case TriggerActionMessageGiveItem.ItemType.EQUIPMENT_ITEM:
				string[] standardizedGroup = rewardData.Split(',');
				
				for (int j = 0; j < 10; ++j)
				{
					string randomItem = standardizedGroup[UnityEngine.Random.Range(0, standardizedGroup.Length)];
					ItemDatabase.ItemData data = LevelScript.ItemDatabase.Get(randomItem);

					if (data == null)
					{
						Debug.LogError("Tried to give invalid equipment item for reward: " + randomItem);
					}
					else
					{
						InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(randomItem);
					}
				}
			break;
			default:
				Debug.Log("Gave no item: " + itemReward);
				break;
		}
	}

	/// <summary>
	/// Range(1, 5) on ints yields 1 to 4, choosing healing, heal-all, revive or spirit;
	/// RandomPotionSize then picks small, medium or large as 1 to 3.
	/// </summary>
	private void RandomPotionType(bool small, bool medium, bool large) 
	{
		int randomItem = UnityEngine.Random.Range(1,5);
		int randomSize = RandomPotionSize(small, medium, large);

		switch (randomItem) 
		{
			case 1 :
				switch (randomSize)
				{
					case 1 : GiveItemAndUpdateRewardIcon(new HealingPotionSmall()); break;
					case 2 : GiveItemAndUpdateRewardIcon(new HealingPotionMedium()); break;
					case 3 : GiveItemAndUpdateRewardIcon(new HealingPotionLarge()); break;
				}
				break;
			case 2 :
				switch (randomSize)
				{
					case 1 : GiveItemAndUpdateRewardIcon(new HealingPotionAllSmall()); break;
					case 2 : GiveItemAndUpdateRewardIcon(new HealingPotionAllMedium()); break;
					case 3 : GiveItemAndUpdateRewardIcon(new HealingPotionAllLarge()); break;
				}
				break;
			case 3 :
				switch (randomSize)
				{
					case 1 : GiveItemAndUpdateRewardIcon(new RevivePotionSmall()); break;
					case 2 : GiveItemAndUpdateRewardIcon(new RevivePotionMedium()); break;
					case 3 : GiveItemAndUpdateRewardIcon(new RevivePotionLarge()); break;
				}
				break;
			case 4 :
				switch (randomSize)
				{
					case 1 : GiveItemAndUpdateRewardIcon(new SpiritPotionSmall()); break;
					case 2 : GiveItemAndUpdateRewardIcon(new SpiritPotionMedium()); break;
					case 3 : GiveItemAndUpdateRewardIcon(new SpiritPotionLarge()); break;
				}
				break;
			default : 
				break;
		}
	}
	
	/// <summary>
	/// Redraws until the size is an allowed one, so at least one flag must be true for the loop to
	/// end. With only medium and large set, a draw of 1 is rejected and the result is 2 or 3.
	/// </summary>
	private int RandomPotionSize(bool small, bool medium, bool large)
	{
		int size = UnityEngine.Random.Range(1,4);
		
		while ((size == 1 && !small) || (size == 2 && !medium) || (size == 3 && !large))
		{
			size = UnityEngine.Random.Range(1,4);
		}
		
		return size;
	}
	
	/// <summary>
	/// Adds the equipment by ID and maps its slot to an icon name; a slot not listed leaves the
	/// name empty.
	/// </summary>
	private void GiveEquipAndUpdateRewardIcon(ItemDatabase.ItemData data)
	{
		InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(data.ID);
		gotItem = true;

		string iconName = string.Empty;
		switch (data.Slot)
		{
			case EquipmentSlot.ACCESSORY:
				iconName = "icon_equip_accessory";
			break;
			case EquipmentSlot.ARMOR:
				iconName = "icon_equip_armor";
			break;
			case EquipmentSlot.HELMET:
				iconName = "icon_equip_helmet";
			break;
			case EquipmentSlot.KNUCKLES:
				iconName = "icon_equip_mya";
			break;
			case EquipmentSlot.STAFF:
				iconName = "icon_equip_weapon_tlob";
			break;
			case EquipmentSlot.JITTE:
				iconName = "icon_equip_weapon_nate";
			break;
			case EquipmentSlot.KERCHIEF_SLOT:
				iconName = "icon_equip_ixvanix";
			break;
			default:
			break;
		}
		UpdateRewardIcon(iconName, data.LocalizedName);
	}

	private void GiveItemAndUpdateRewardIcon(Item item)
	{
		InstancedMonoBehaviour<PlayerInventory>.Instance.AddItem(item);
		gotItem = true;
		UpdateRewardIcon(item.InventoryIconName, item.Name);
	}
	
	private void UpdateRewardIcon(string icon, string text)
	{
		RewardIconSprite.spriteName = icon;
		ItemNameLabel.text = text;
	}

	/// <summary>
	/// The get_item sound plays only when a Give method has granted something; the icon is punched
	/// and the name faded in regardless.
	/// </summary>
	private IEnumerator DisplayItem()
	{
		if (gotItem)
		{
			Debug.Log("Playing sound: get_item");
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("get_item", .25f);
		}

		iTween.PunchScale(RewardIconSprite.gameObject, Vector3.one, 0.75f);
		RewardIconSprite.alpha = 1;
		TweenAlpha.Begin(ItemNameLabel.gameObject, 1, 1);
		yield break;
	}
}
