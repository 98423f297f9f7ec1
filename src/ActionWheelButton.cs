/*
 * Handles one button of the combat action wheel. UI event messages arrive as OnClick and OnPress,
 * and OnPress forwards tooltip and glow display to the ActionWheel singleton. A click builds this
 * button's key-to-handler map on first use, then runs ShowButtonPress, which plays a grow-and-fade
 * animation before dispatching on the Action string. The handlers read ActionWheel.MenuState, so
 * the same upper slot means flee/defend, spells or attack in MAIN but an item index in ITEMS.
 * Show, Hide and SetVisibleState toggle the GameObject with alpha tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActionWheelButton : MonoBehaviour
{
	private const float cFadeTime = 0.1f;
	private const float cScaleOutTime = 0.2f;
	private const float cButtonMaxScale = 1.1f;
	
	/// <summary>
	/// Held by each button; filled lazily on that button's first click, so keys resolve
	/// against whichever ActionWheel instance exists at that moment.
	/// </summary>
	Dictionary<string, Action> buttonActions = new Dictionary<string, Action>();
	
	public string Action;
	public string Data;
	public UISprite IconSprite;
	
	/// <summary>
	/// Set only by SetupActionMap; OnClick checks it so the map is built once per button.
	/// </summary>
	private bool _hasMapBeenSetup = false;
	
	private void DisplayReturnButton()
	{
	}
	
	/// <summary>
	/// Keys must match Action exactly, case included, because ShowButtonPress indexes the map with
	/// Action unchanged; the loop adds six keys, SPELL_0 through SPELL_5.
	/// </summary>
	void SetupActionMap()
	{		
		buttonActions["CLOSE"] = InstancedMonoBehaviour<ActionWheel>.Instance.CloseButtonPresed;
		buttonActions["ITEMS"] = OnItems;
		buttonActions["RETURN"] = OnReturn;
		
		buttonActions["UPPER_0"] = OnUpper0;
		buttonActions["UPPER_1"] = OnUpper1;
		buttonActions["UPPER_2"] = OnUpper2;
		
		for(int i = 0; i <= 5; i++)
		{
			buttonActions["SPELL_"+i] = OnSpells;
		}
		
		buttonActions["SPELL_SIG"] = OnSpellSig;
		
		_hasMapBeenSetup = true;
	}
	
	void OnItems()
	{
		InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("selectinventory", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_INVENTORY").GetSoundVolume());
		InstancedMonoBehaviour<ActionWheel>.Instance.DisplayItemActions();
	}
	
	void OnReturn()
	{
		UpdatedCombatChallenge.ActiveChallenge.CancelAbilityContext();
		InstancedMonoBehaviour<ActionWheel>.Instance.DisplayMainActions();
		Hide();		
	}
	
	/// <summary>
	/// In MAIN this slot flees when the challenge allows it and defends otherwise, and only the
	/// defend path plays a sound. In ITEMS it picks item index 0, as OnUpper1 and OnUpper2 pick 1
	/// and 2.
	/// </summary>
	void OnUpper0()
	{
		if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "MAIN")
		{
			if (InstancedMonoBehaviour<ActionWheel>.Instance.Challenge.IsFleeAvailable())
			{
				InstancedMonoBehaviour<ActionWheel>.Instance.Challenge.ActionSelected("FLEE", InstancedMonoBehaviour<ActionWheel>.Instance.Target);
				InstancedMonoBehaviour<ActionWheel>.Instance.HideInstant();
			}
			else
			{
				InstancedMonoBehaviour<ActionWheel>.Instance.Challenge.ActionSelected("DEFEND", InstancedMonoBehaviour<ActionWheel>.Instance.Target);
				InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("selectdefend", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_DEFEND").GetSoundVolume());
				InstancedMonoBehaviour<ActionWheel>.Instance.HideInstant();
			}
		}
		else if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "ITEMS") 
		{
			ItemSelected(0);
		}
	}
	
	void OnUpper1()
	{
		if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "MAIN")
		{
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("selectspells", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_SPELLS").GetSoundVolume());
			InstancedMonoBehaviour<ActionWheel>.Instance.DisplaySpellActions();
		}
		else if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "ITEMS") 
		{
			ItemSelected(1);
		}
	}
	
	void OnUpper2()
	{
		if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "MAIN")
		{
			InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("selectattack", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_ATTACK").GetSoundVolume());
			InstancedMonoBehaviour<ActionWheel>.Instance.Challenge.ActionSelected("ATTACK", InstancedMonoBehaviour<ActionWheel>.Instance.Target);
			// After an attack is chosen, the wheel is switched to its RETURN button here instead
			// of being hidden as in flee and defend.
			InstancedMonoBehaviour<ActionWheel>.Instance.UpdateMenuStateButtons("RETURN");
		}
		else if (InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "ITEMS") 
		{
			ItemSelected(2);
		}
	}
	
	/// <summary>
	/// Snaps alpha back to 1 and eases scale from the press size of 1.1 back to 1, undoing the
	/// fade-out and enlargement started by ShowButtonPress.
	/// </summary>
	void ItemSelected(int index)
	{
		SoundManager.PlaySound("UI", "woodblock", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_CHOOSE").GetSoundVolume());
		TweenAlpha.Begin(this.gameObject, 0f, 1f);
		InstancedMonoBehaviour<ActionWheel>.Instance.ItemSelected(index);
		TweenScale.Begin(gameObject, cFadeTime, new Vector3(1,1,1));
	}
	
	/// <summary>
	/// Data carries the ability key passed to AbilitySelected; OnSpellSig differs only in passing
	/// true as the second argument.
	/// </summary>
	void OnSpells()
	{
		Debug.Log("ActionWheelButton:: OnSpell: Action: " + Action + " Data: " + Data);
		
		SoundManager.PlaySound("UI", "woodblock", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_CHOOSE").GetSoundVolume());
		TweenAlpha.Begin(this.gameObject, 0f, 1f);
		InstancedMonoBehaviour<ActionWheel>.Instance.AbilitySelected(Data, false);
		TweenScale.Begin(gameObject, cFadeTime, new Vector3(1,1,1));
	}
	
	void OnSpellSig()
	{
		Debug.Log("On Signature Spell:: GameObject: " + gameObject.name + " Data: " + Data + " Action: " + Action);
		SoundManager.PlaySound("UI", "woodblock", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_CHOOSE").GetSoundVolume());
		TweenAlpha.Begin(this.gameObject, 0f, 1f);
		InstancedMonoBehaviour<ActionWheel>.Instance.AbilitySelected(Data, true);
		TweenScale.Begin(gameObject, cFadeTime, new Vector3(1,1,1));
	}
	/// <summary>
	/// The map is built on the first click, and the handler itself runs later inside the coroutine,
	/// after the press animation.
	/// </summary>
	void OnClick()
	{			
		if(!_hasMapBeenSetup)
		{
			SetupActionMap();
		}
		
		StartCoroutine(ShowButtonPress());
	}
	
	void OnPress(bool over)
	{
		InstancedMonoBehaviour<ActionWheel>.Instance.DisplayTooltip(this, over);
		InstancedMonoBehaviour<ActionWheel>.Instance.DisplayButtonGlow(this, over);
	}
	
	public void Hide()
	{
		if (gameObject.activeSelf)
		{
			TweenAlpha.Begin(this.gameObject, ActionWheelButton.cFadeTime, 0f);
			gameObject.SetActive(false);
		}
	}
		
	public void Show()
	{
		// Scale is reset instantly to 1 first, since ShowButtonPress can leave the button at 1.1.
		TweenScale.Begin(gameObject, 0f, Vector3.one);
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		TweenAlpha.Begin(this.gameObject, ActionWheelButton.cFadeTime, 1f);
	}
	
	public void SetVisibleState(bool isVisible)
	{
		if(isVisible)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}
		
	/// <summary>
	/// Grows the button to 1.1 times over 0.1 s, waits that long, starts a 0.1 s fade-out, then
	/// dispatches. Spell actions are matched case-insensitively and called directly; any other
	/// Action goes through buttonActions, whose indexer throws KeyNotFoundException when no key
	/// matches.
	/// </summary>
	IEnumerator ShowButtonPress()
	{
		Debug.Log("Button Pressed: " + Action + " Data: " + Data);	
		
		TweenScale.Begin(gameObject, cFadeTime, Vector3.one*cButtonMaxScale);
		yield return new WaitForSeconds(cFadeTime);
		
		TweenAlpha.Begin(gameObject, cFadeTime, 0f);

		if(Action.ToLower()=="spell_0"	||
			Action.ToLower()=="spell_1"	||
			Action.ToLower()=="spell_2"	||
			Action.ToLower()=="spell_3"	||
			Action.ToLower()=="spell_4"	||
			Action.ToLower()=="spell_5")
		{
			OnSpells();
		}		
		else if(Action.ToLower()=="spell_sig")
		{
			OnSpellSig();
		}
		else
		{
			buttonActions[Action]();
		}
		
		yield break;
	}
}
