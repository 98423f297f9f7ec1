/*
 * Animates one character's XP bar on the cleared screen. SetNewResult stores the XP and trait.
 * DisplaySetResult shows the trait icon and current fill and starts DisplayExperienceBar, which
 * grants the XP and then fills the bar once per level gained, showing the level-up label each
 * time, or grays the bar out at max level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeClearedPCResultBar : MonoBehaviour
{
	public UILabel LevelUpLabel;
	private UICustomLocalizeOnFixed _levelUpLabelLocalization;
	public UISprite XPBar;
	public UISprite TraitIcon;
	public PlayerCharacter PlayerCharacterOwner;
	public GameObject LevelUpEffect;
	
	private int _xpGained;
	private Trait.TraitType _traitGained;
	private bool _hasNewResultBeenSet;
	
	/// <summary>
	/// Shared by every bar: a click on the cleared screen sets it to end fills early, and
	/// ChallengeClearedMenuScreen.Finish resets it.
	/// </summary>
	public static bool HaltAnimation;
	
	private static bool _maxLevelPromptHaveBeenSeen = false;
	
	private void Start()
	{
		if (LevelUpEffect != null)
		{
			LevelUpEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Only stores the result; nothing is granted until DisplaySetResult starts
	/// DisplayExperienceBar. The localization component is fetched here, so this must run before
	/// DisplaySetResult.
	/// </summary>
	public void SetNewResult(int xp, Trait.TraitType traitGained)
	{
		_levelUpLabelLocalization = LevelUpLabel.GetComponent<UICustomLocalizeOnFixed>();
		
		_xpGained = xp;
		_traitGained = traitGained;
	
		_hasNewResultBeenSet = true;
		LevelUpLabel.enabled = false;
		
		TraitIcon.alpha = 0;
	}
	
	public void DisplaySetResult()
	{	
		if (PlayerCharacterOwner != null && _hasNewResultBeenSet)
		{
			if (PlayerCharacterOwner.Level == PlayerCharacter.MAX_CHARACTER_LEVEL)
			{
				SetLabelAsMaxLevel();			
			}
			else
			{
				_levelUpLabelLocalization.ChangeKey("XPScreen_LevelUp");
				LevelUpLabel.enabled = false;
			}	
			XPBar.fillAmount = PlayerCharacterOwner.ExperiencePercent;

			TraitIcon.alpha = 0;
			if (_traitGained != Trait.TraitType.NONE)
			{
				TraitIcon.spriteName = Trait.PortraitIcons[_traitGained];
				TweenAlpha.Begin(TraitIcon.gameObject, 1, 1);
			}

			LevelUpLabel.enabled = false;

			// An inactive bar starts no coroutine, so its owner is never given the XP.
			if (gameObject.activeSelf)
			{
				StartCoroutine(DisplayExperienceBar(_xpGained));
			}
		}
	}
	
	/// <summary>
	/// XP is granted before animating so the level change and new percent can be read back. Going
	/// from level 3 at 0.6 to level 4 at 0.2 gives levelsGained 1 and endPercent 0.2.
	/// </summary>
	public IEnumerator DisplayExperienceBar(int xp)
	{				
		int oldLevel = PlayerCharacterOwner.Level;
		float oldXp = PlayerCharacterOwner.ExperiencePercent;
		PlayerCharacterOwner.GiveXP(xp);
		int levelsGained = PlayerCharacterOwner.Level - oldLevel;
		float endPercent = PlayerCharacterOwner.ExperiencePercent;
		
		yield return StartCoroutine(DisplayExperienceSingleBar(XPBar, 
								   LevelUpLabel,
								   oldXp,
								   endPercent,
								   levelsGained,
								   PlayerCharacterOwner.Level == PlayerCharacter.MAX_CHARACTER_LEVEL));
		yield break;
	}

	private void SetLabelAsMaxLevel()
	{
		_levelUpLabelLocalization.ChangeKey("XPScreen_MaxLevel");
		LevelUpLabel.enabled = true;
		XPBar.fillAmount = 1f;
		XPBar.color = Color.gray;
	}
	
	/// <summary>
	/// Each pass lerps the fill over 1 s, toward 1 while a level-up is pending or toward endPercent
	/// on the last pass. Tracing 0.6 with one level to 0.2: the fill goes from 0.6 to 1 and
	/// levelUpCount drops to 0. The fill resets to 0 with the label, sound and effect, then goes
	/// from 0 to 0.2. The count drops to -1 and the fill is set to 0.2.
	/// </summary>
	private IEnumerator DisplayExperienceSingleBar(UISprite sprite, UILabel levelUpLabel, float startPercent, float endPercent, int levelUpCount, bool atMaxLevel)
	{					
		sprite.fillAmount = startPercent;
		
		if (atMaxLevel)
		{
			SetLabelAsMaxLevel();
		}
		else
		{
			float endP = levelUpCount > 0 ? 1f : endPercent;
			float cValue = startPercent;		
			float timer = 0;
			float timeToRun = 1f;
	
			while (true)
			{
				cValue = Mathf.Lerp(startPercent, endP, timer/timeToRun);
				cValue = Mathf.Clamp(cValue, 0, endP);
				sprite.fillAmount = cValue;
				
				// With HaltAnimation set, each pass ends at once, so the remaining levels are used
				// up one per frame, still pausing for the level-up effect when one is set.
				if (cValue >= endP || ChallengeClearedPCResultBar.HaltAnimation)	
				{
					levelUpCount--;
					cValue = 0;
					startPercent = 0;
					timer = 0;
					
					if (levelUpCount < 0)
					{
						sprite.fillAmount = endPercent;
						break;
					}
						
					if (levelUpCount == 0 && atMaxLevel)
					{
						endP = 0f;
						SetLabelAsMaxLevel();
						iTween.PunchScale(levelUpLabel.gameObject, Vector3.one * 0.1f, 0.75f);
						SoundManager.PlaySound("UI", "get_item", AudioInfoDatabase.GetGeneralData("CHALLENGE_CLEARED_SCREEN_GET_ITEM").GetSoundVolume());
						break;
					}
					
					endP = levelUpCount > 0 ? 1f : endPercent;
					sprite.fillAmount = cValue;	
					levelUpLabel.enabled = true;
					levelUpLabel.GetComponent<UICustomLocalizeOnFixed>().Index = 0;
					
					iTween.PunchScale(levelUpLabel.gameObject, Vector3.one * 0.1f, 0.75f);
					SoundManager.PlaySound("UI", "get_item", AudioInfoDatabase.GetGeneralData("CHALLENGE_CLEARED_SCREEN_GET_ITEM").GetSoundVolume());
					if (LevelUpEffect != null)
					{
						LevelUpEffect.SetActive(true);
						yield return new WaitForSeconds(1f);
						LevelUpEffect.SetActive(false);
					}
				}						
				
				yield return new WaitForEndOfFrame();					
				timer += Time.deltaTime;
			}
		}

		// Clearing the flag keeps DisplaySetResult from replaying this result until SetNewResult
		// runs again.
		_hasNewResultBeenSet = false;
		
		yield break;
	}
}
