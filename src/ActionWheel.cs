/*
 * Drives the radial combat menu that opens around the selected unit and lets the player pick
 * defend or flee, skill, attack, an item or a spell. InitializeOnUnitAndAndDisplayIfNew is the
 * entry point. Each Display method fades the wheel out with HideInstant and, 0.1s later, runs a
 * matching Play animation method. That method sets visibility and icons through
 * UpdateMenuStateButtons, anchors the wheel on screen and moves the buttons along an arc whose
 * size comes from GetRadius. The string MenuState is shared by the state updates, the close button
 * and the tooltip, and selections are forwarded to the Challenge.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System;

/// <summary>
/// Singleton wheel holding its buttons and the unit and challenge it was last opened for; MenuState
/// takes the values "CLOSED", "MAIN", "ITEMS", "SPELLS" and "RETURN" within this class.
/// </summary>
public class ActionWheel : InstancedMonoBehaviour<ActionWheel> {
	public ActionWheelButton signatureSpellButton;
	public ActionWheelButton ItemButton;
	public ActionWheelButton ReturnButton;
	public GameObject CloseButton;
	public UISprite ButtonGlow;
	[HideInInspector]
	[NonSerialized]
	public List<string> MainActionDescriptions = new List<string> {// 0. Defend, 1. Skill, 2. Attack, 3. Item, 4. Flee
		"HitText_Defend",
		"HitText_Skill",
		"HitText_Attack",
		"HitText_Item",
		"HitText_Flee"
	};

	/// <summary>
	/// Indices 0, 1 and 2 are addressed directly as the defend or flee, skill and attack buttons;
	/// in ITEMS mode the same buttons are reused, one per equipped item slot.
	/// </summary>
	public List<ActionWheelButton> ActionButtons = new List<ActionWheelButton>();
	public List<ActionWheelButton> SpellButtons = new List<ActionWheelButton>();
	public UpdatedCombatChallengeEntity Target;
	public UpdatedCombatChallenge Challenge;
	public UIAnchor Anchor;
	public bool Shown = false;
	public Vector4 ScreenClamp;

	public UILabel InfoBoxLabel;
	public UISprite InfoBoxBG;
	public GameObject InfoBox;

	public string MenuState = "CLOSED";


	// Use this for initialization
	void Start () {
		// The wheel starts fully transparent at once, with a duration of 0, and with the close
		// button hidden.
		this.CloseButton.SetActive(false);
		TweenAlpha.Begin(this.gameObject,0,0);
		this.MenuState = "CLOSED";
	}
	
	public bool hasSignatureAbility;

	public Color disabledButtonColor = Color.gray;

	/// <summary>
	/// Works as a toggle. A unit with no actions left plays an error sound and closes the wheel. A
	/// new unit, or any state other than MAIN, opens the main actions. Picking the same unit again
	/// while MAIN closes the wheel and restarts the challenge's tap reminder timer.
	/// </summary>
	public void InitializeOnUnitAndAndDisplayIfNew(UpdatedCombatChallengeEntity target, UpdatedCombatChallenge challenge)
	{
		this.Challenge = challenge;
		if(target.ActionsLeft <= 0) {
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayClip("choice_wrong",  0.25f);
            this.HideInstant();
			return;
		}
		// The comparison must happen before Target is overwritten on the next line.
		bool differentEntities = target != Target;
		this.Target = target;
        if (differentEntities || this.MenuState != "MAIN"){
            SoundManager.PlaySound("UI", "choosemenu1", AudioInfoDatabase.GetChallengeData("ACTION_WHEEL_CHOOSE").GetSoundVolume());
            DisplayMainActions();
        }else {
            this.HideInstant();
            if (challenge.tapReminder != null)
            {
                challenge.tapReminder.setRunTimer(true);
            }
        }
	}

	/// <summary>
	/// Nothing is disabled here: the whole wheel's alpha fades to 0 over 0.1s, and the Display
	/// methods wait the same 0.1s before rebuilding.
	/// </summary>
	public void HideInstant()
	{
        this.MenuState = "CLOSED";
        if (this.Challenge == null || this.Target == null)
        {
            TweenAlpha.Begin(this.gameObject, 0.1f, 0);
        }else
        {
            TweenAlpha.Begin(this.gameObject, 0.1f, 0);
        }
    }

	/// <summary>
	/// Only stores the state and sets button visibility, icons and colliders; positions are set by
	/// the Play animation methods. An unknown state is stored with no visual change.
	/// </summary>
	public void UpdateMenuStateButtons(string newState)
	{
		this.MenuState = newState;
		switch(this.MenuState) {
		case "MAIN":
			foreach(ActionWheelButton wb in SpellButtons)
            {
				wb.Hide();
			}

            if (signatureSpellButton != null)
            {
                signatureSpellButton.Hide();
            }

            this.ItemButton.SetVisibleState(InstancedMonoBehaviour<ChallengeGUI>.Instance.AreItemsAvailable());

			if(this.Target.ActionsLeft > 0) {
				// Slot 0 doubles as flee, shown with the forgive icon and always clickable, when
				// the challenge allows fleeing. Otherwise it is defend, clickable only if the
				// DEFEND ability is available to this unit.
				if(this.Challenge != null && this.Challenge.IsFleeAvailable()) {
					ActionButtons[0].IconSprite.spriteName = "icon_forgive";
					ActionButtons[0].IconSprite.color = new Color(1, 1, 1);
					ActionButtons[0].GetComponent<BoxCollider>().enabled = true;
				} else {
					Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility("DEFEND");
					if(ability != null && ability.NewIsAvailable(this.Target))
					{
						ActionButtons[0].IconSprite.color = new Color(1, 1, 1);
						ActionButtons[0].GetComponent<BoxCollider>().enabled = true;
					} else {
						ActionButtons[0].GetComponent<BoxCollider>().enabled = false;
						ActionButtons[0].IconSprite.color = disabledButtonColor;
					}
					ActionButtons[0].IconSprite.spriteName = "icon_defend";
				}
				ActionButtons[1].IconSprite.spriteName = "icon_skill";
				// A Nate unit in the PACIFIST state gets a greyed attack button with its collider
				// off; every other unit gets an active attack button.
				if(this.Target != null && this.Target is UpdatedCombatChallengeEntity_Nate){
					if((this.Target as UpdatedCombatChallengeEntity_Nate).TranformationState == NateTransformationState.PACIFIST){
						ActionButtons[2].IconSprite.color = disabledButtonColor;
						ActionButtons[2].GetComponent<BoxCollider>().enabled = false;
					}else{
						ActionButtons[2].IconSprite.color = new Color(1, 1, 1);
						ActionButtons[2].GetComponent<BoxCollider>().enabled = true;
					}
				}else{
					ActionButtons[2].IconSprite.color = new Color(1, 1, 1);
					ActionButtons[2].GetComponent<BoxCollider>().enabled = true;
				}
				ActionButtons[2].IconSprite.spriteName = "icon_attack";
				// Visibility from ChallengeGUI is applied after icons and colliders, so a button
				// can be configured as enabled and still be hidden.
				this.ActionButtons[0].SetVisibleState(InstancedMonoBehaviour<ChallengeGUI>.Instance.IsDefendAvailable());
				this.ActionButtons[1].SetVisibleState(InstancedMonoBehaviour<ChallengeGUI>.Instance.AreSkillsAvailable());
				this.ActionButtons[2].SetVisibleState(InstancedMonoBehaviour<ChallengeGUI>.Instance.IsAttackAvailable());
			} else {
				this.ActionButtons.ForEach(x => x.Hide());
			}
			break;
		case "ITEMS":
			this.ItemButton.Hide();
			// Item slot i uses ActionButtons[i]. Data keeps the slot index as a string, which
			// DisplayTooltip reads back with Convert.ToInt32. Used or empty slots show the plain
			// round sprite.
			for(int i = 0 ;i < InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems.Length;i++)
			{
				if(InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems == null)
					continue;

            
				if(InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItemsUsed[i] || InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems[i] == null)
                {
                    ActionButtons[i].IconSprite.spriteName = "button_round";
                }
				
				else
				{
					ActionButtons[i].IconSprite.spriteName = InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems[i].CombatIconName;
				}
				
				ActionButtons[i].Data = i.ToString();
				ActionButtons[i].Show();
			}
			foreach(Item item in InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems) {
				Debug.Log(item);
			}
			break;

		// All spell buttons are shown here, then PlayDisplaySpellActionsAnimation hides them and
		// shows only those that receive a spell.
		case "SPELLS":
            foreach (ActionWheelButton actionWheelButton in SpellButtons) {
				actionWheelButton.Show();
			}
            if (signatureSpellButton != null)
            {
                signatureSpellButton.Show();
            }

			this.ItemButton.Hide();
			for(int i = 0;i < 3;i++) {
				ActionButtons[i].Hide();
			}
			break;

		// Leaves only the return button visible; this state is entered after a selection that
		// still needs targets.
		case "RETURN":
			this.ReturnButton.Show();
			this.ItemButton.Hide();
			for(int i = 0; i < 3; i++) {
				ActionButtons[i].Hide();
			}

            if (signatureSpellButton != null)
            {
                signatureSpellButton.Hide();
            }
			foreach (ActionWheelButton wb in SpellButtons) {
				wb.Hide();
			}
			break;
		}
	}

	/// <summary>
	/// The 0.1s delay matches the fade in HideInstant, so the rebuilt wheel fades in only after the
	/// old one has faded out.
	/// </summary>
	public void DisplayMainActions() {
		this.HideInstant();
		LAHelpers.ExecuteIn(0.1f, PlayDisplayMainActionsAnimation);		
	}

	public void DisplayItemActions() {
		this.HideInstant();
		LAHelpers.ExecuteIn(0.1f, PlayDisplayItemActionsAnimation);		
	}

	public void DisplaySpellActions() {
		this.HideInstant();
		LAHelpers.ExecuteIn(0.1f, PlayDisplaySpellActionsAnimation);		
	}

	private float GetRadius()
	{
		// The radius grows as the unit gets closer to the camera. Example: at distance 8, closeness = 1
		// and the radius is 120 + 60*1*0.25 = 135. As the distance grows large the radius tends
		// towards 120.
		float distance = Vector3.Distance(this.Challenge.Camera.transform.position,this.Target.Center.transform.position);
		float closeness = 8 / distance;
		float radius = 120 + 60 * closeness * 0.25f;
		return radius;
	}

	/// <summary>
	/// Item buttons sit on a lower arc from 225 to 315 degrees at 0.75 of the radius, and the item
	/// button sits straight below at full radius. The step 90 / (Count - 1) uses integer division:
	/// 4 buttons give 30 (225, 255, 285, 315), while 5 give 22, ending at 313.
	/// </summary>
	private void PlayDisplayItemActionsAnimation()
	{
		this.UpdateMenuStateButtons("ITEMS");
		TweenAlpha.Begin(this.gameObject, 0.1f,1);
		float radius = GetRadius();
		for (int i = 0; i < this.ActionButtons.Count; i++) {
			float x = radius * 0.75f * Mathf.Cos((225 + i * (90 / (ActionButtons.Count-1))) * Mathf.Deg2Rad);
			float y = radius * 0.75f * Mathf.Sin((225 + i * (90 / (ActionButtons.Count-1))) * Mathf.Deg2Rad);

			iTween.MoveTo(ActionButtons[i].gameObject, iTween.Hash("position", new Vector3(x, y, 0), "islocal", true, "time", 0.25f));
		}
		float x1 = radius * Mathf.Cos(270 * Mathf.Deg2Rad);
		float y1 = radius * Mathf.Sin(270 * Mathf.Deg2Rad);
		iTween.MoveTo(ItemButton.gameObject, iTween.Hash("position", new Vector3(x1, y1, 0), "islocal", true, "time", 0.25f));
		this.Shown = true;
	}

	/// <summary>
	/// Parks and hides all spell buttons at x = -1000. It then builds the list of SPELLS-group
	/// abilities available to the unit, with the signature ability placed in the middle, and lays
	/// them out on an upper arc.
	/// </summary>
	private void PlayDisplaySpellActionsAnimation()
	{
		this.UpdateMenuStateButtons("SPELLS");
		TweenAlpha.Begin(this.gameObject, 0.1f, 1);
		float radius = GetRadius();
		for (int k = 0; k < this.SpellButtons.Count; k++)
		{
			this.SpellButtons[k].transform.localPosition = new Vector3(-1000, 0, 0); 
			this.SpellButtons[k].Hide();
		}
		if (this.signatureSpellButton != null)
		{
			this.signatureSpellButton.transform.localPosition = new Vector3(-1000, 0, 0);
			this.signatureSpellButton.Hide();
		}
		else
		{
			Debug.LogError("Reference to the Signature Skill Button in GUI prefab is null!");
		}
		PlayerCharacter character = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter(this.Target.Name);
		List<string> additionalAbilities = character.AdditionalAbilities ?? new List<string>();
		string signatureAbilityID = character.signatureAbilityId;
		// With neither additional abilities nor a signature id, it returns before Shown is set,
		// leaving every spell button hidden.
		if ((additionalAbilities == null || additionalAbilities.Count == 0) && signatureAbilityID == string.Empty)
		{
			Debug.LogError("CharacterName: " + this.Target.Name + " has not Additional Abilities assigned!");
			return;
		}
		else
		{
			List<string> spellList = new List<string>();
			this.hasSignatureAbility = false;
			int signatureSlot = 0;
			for (int spellIterator = 0; spellIterator < additionalAbilities.Count; spellIterator++)
			{
				// The signature ability is inserted when the loop reaches index Count / 2; for
				// example, with 4 additional abilities it goes before index 2. With no additional
				// abilities the loop never runs and the signature is not added.
				if (signatureAbilityID != string.Empty && spellIterator == additionalAbilities.Count /2)
				{
					Ability abl = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(signatureAbilityID);
					if(abl != null && abl.Group == AbilityGroup.SPELLS && abl.NewIsAvailable(Target))
					{
						spellList.Add(signatureAbilityID);
						this.hasSignatureAbility = true;
					}
				}
				Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(additionalAbilities[spellIterator]);
				if (ability == null)
				{
					Debug.LogError("Ability null for ID: " + additionalAbilities[spellIterator]);
				}
				else if (ability.Group == AbilityGroup.SPELLS)
				{
					if(ability.NewIsAvailable(Target))
					{
						spellList.Add(additionalAbilities[spellIterator]);
					}
				}
			}
			float arcCentreAngle = 90;
			// The arc widens with the number of spells and is centred at 90 degrees. For 3 spells:
			// span 60 + 75 = 135, step 45, first angle 90 - 45 * 2 / 2 = 45, giving 45, 90 and
			// 135.
			float arcSpan = 60 + spellList.Count * 25;
			float angleStep = arcSpan / spellList.Count;
			float firstAngle = arcCentreAngle - angleStep * (spellList.Count - 1) / 2f;
			// Abilities filtered out before the insertion point can push the signature off the
			// middle, so it is swapped into index Count / 2, the middle angle. For 4 spells that
			// is slot 2.
			if (this.hasSignatureAbility && spellList.Count > 1)
			{
				signatureSlot = spellList.Count /2;
				if (spellList[signatureSlot] != signatureAbilityID)
				{
					string currentSpellInSig = spellList[signatureSlot];
					int signatureSpellIndex = spellList.IndexOf(signatureAbilityID);
					spellList[signatureSlot] = signatureAbilityID;
					spellList[signatureSpellIndex] = currentSpellInSig;
				}
			}
			Debug.Log("----> " + this.Target.Name + " has " + spellList.Count + " abilities! and Has SigSkill: " + this.hasSignatureAbility + " for index: " + signatureSlot);
			int buttonIterator = 0;
			for (int spellIterator = 0; spellIterator < spellList.Count; spellIterator++)
			{
				// Spells beyond the available buttons are skipped. buttonIterator advances only
				// for regular buttons, because the signature spell uses its own button.
				if (spellIterator <= this.SpellButtons.Count && buttonIterator < this.SpellButtons.Count)
				{
					ActionWheelButton button;

					if (this.hasSignatureAbility && this.signatureSpellButton != null && spellIterator == signatureSlot)
					{
						button = this.signatureSpellButton;
						// A signature skill already used by this unit stays visible but is greyed
						// at full alpha with its collider off.
						if (this.Target.UsedSignatureSkill)
						{
							button.GetComponent<BoxCollider>().enabled = false;
							button.IconSprite.color = this.disabledButtonColor;
							button.IconSprite.alpha = 1f;
						}
						else
						{
							button.GetComponent<BoxCollider>().enabled = true;
							button.IconSprite.color = Color.white;
						}
					}
					else
					{
						button = this.SpellButtons[buttonIterator++];
					}
					button.Show();
					Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(spellList[spellIterator]);
					Debug.Log("--> Spell Button Setup for spell: " + ability.ID);
					button.transform.localPosition = Vector3.zero;
					button.IconSprite.spriteName = ability.IconName;
					button.Data = ability.ID;
					bool hasEnoughSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.HasEnoughSpirit(ability.SpiritCost);
					button.transform.FindChild("CostLabel").GetComponent<UILabel>().text = ability.SpiritCost.ToString();
					// A red cost only warns the player; the button stays clickable, and
					// AbilitySelected checks the spirit again.
					button.transform.FindChild("CostLabel").GetComponent<UILabel>().color = ((!hasEnoughSpirit) ? Color.red : Color.white);
					float x = radius * 0.8f * Mathf.Cos((firstAngle + angleStep * spellIterator) * 0.0174532924f);
					float y = radius * 0.8f * Mathf.Sin((firstAngle + angleStep * spellIterator) * 0.0174532924f);
					iTween.MoveTo(button.gameObject, iTween.Hash(new object[]
					{
						"position",
						new Vector3(x, y, 0f),
						"islocal",
						true,
						"time",
						0.25f
					}));
				}
			}
		}
		this.Shown = true;
	}

	/// <summary>
	/// Anchors the wheel on the target's screen position, using one of three projections chosen by
	/// challenge type. It then fans the action buttons over an upper arc and puts the item button
	/// below the centre.
	/// </summary>
	private void PlayDisplayMainActionsAnimation()
	{
		this.UpdateMenuStateButtons("MAIN");

		// Only the last branch sets pixelOffset, so it is cleared here to stop a previous offset
		// carrying over.
		this.Anchor.pixelOffset = new Vector2(0, 0);
		
		if(InstancedMonoBehaviour<ChallengeGUI>.Instance.IsAdventureModeChallenge) 
		{
		
				// Viewport coordinates minus 0.5 give an offset from the screen centre in about
				// -0.5 to 0.5. The offset is clamped, with a smaller upper y bound, so the wheel
				// stays on screen.
				Vector3 npoint = Challenge.Camera.WorldToViewportPoint(Target.Center.transform.position);
				npoint.z = 0;
				npoint -= new Vector3(0.5f, 0.5f);
				
				npoint.x = Mathf.Clamp(npoint.x, -0.32f, 0.32f);
				npoint.y = Mathf.Clamp(npoint.y, -0.282f, 0.23f);
				Anchor.relativeOffset = npoint;
		}
		else if(Challenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.NEW_COMIC || Challenge.CombatChallengeType == UpdatedCombatChallenge.ECombatChallengeType.QUEST)
		{
			// The challenge camera's view is shown on the ForceAspectTo object. The centred
			// viewport point is mapped through that object's local-to-world matrix and then
			// projected by the ComicCamera to get the on-screen offset.
			Vector3 npoint = Challenge.Camera.WorldToViewportPoint(Target.Center.transform.position);
			npoint.x -= .5f;
			npoint.y -= .5f;

			ForceAspectRatioAndLocks forceAspect = Challenge.Camera.transform.GetComponent<ForceAspectRatioAndLocks>();

			Vector3 meta = forceAspect.ForceAspectTo.transform.localToWorldMatrix.MultiplyPoint(npoint);

			npoint = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().WorldToViewportPoint(meta);

			npoint.x -= .5f;
			npoint.y -= .5f;
			Vector2 npoint2 = new Vector2(npoint.x, npoint.y);
			npoint2.x = Mathf.Clamp(npoint2.x, -0.32f, 0.32f);
			npoint2.y = Mathf.Clamp(npoint2.y, -0.282f, 0.23f);
			Anchor.relativeOffset = npoint2;
		}
		else
		{
			// The offset combines the target's viewport position in the challenge camera with the
			// top-left lock's viewport position in the comic camera. Half the difference in pixel
			// rect position plus size becomes padding, which shifts the clamp bounds and the pixel
			// offset.
			CameraLock comicLock = Challenge.ViewportCamera.transform.parent.GetComponent<CameraLock>();
			Debug.Log(" Comic Camera Rect: " + InstancedMonoBehaviour<ComicCamera>.Instance.Camera.pixelRect.ToString());
			Debug.Log("Challenge Camera Rect: " + Challenge.Camera.pixelRect.ToString());

			Vector3 point = InstancedMonoBehaviour<ComicCamera>.Instance.GetComponent<Camera>().WorldToViewportPoint(comicLock.TopLeftLock.transform.position);

			Rect comicPixelRemct = InstancedMonoBehaviour<ComicCamera>.Instance.Camera.pixelRect;
			Rect challengePixelRect = Challenge.Camera.pixelRect;
			float xMaqOffset = (comicPixelRemct.x - challengePixelRect.x) + (comicPixelRemct.width - challengePixelRect.width);
			xMaqOffset /= 2;
			float yMaqOffset = (comicPixelRemct.y - challengePixelRect.y) + (comicPixelRemct.height - challengePixelRect.height);
			yMaqOffset /= 2;
			
			Vector3 adVPos = Challenge.Camera.WorldToViewportPoint(Target.Center.transform.position);
			Vector3 viewportPos = Challenge.ViewportCamera.WorldToViewportPoint(Target.Center.transform.position);
			
			Vector2 finalVPos = new Vector2(adVPos.x + point.x, adVPos.y - (1-point.y)) - (new Vector2(0.5f,0.5f));

			// Example: comic width 1000 and challenge width 800, both at x 0, give xMaqOffset 100
			// and 0.1 padding, so x is clamped to -0.26 to 0.46.
			float adVertPadPercent = yMaqOffset / comicPixelRemct.height;
			float adHorzPadPercent = xMaqOffset / comicPixelRemct.width;

			finalVPos.x = Mathf.Clamp(finalVPos.x, -0.36f + adHorzPadPercent, 0.36f + adHorzPadPercent);
			finalVPos.y = Mathf.Clamp(finalVPos.y, -0.25f - adVertPadPercent, 0.1f - adVertPadPercent);

			Anchor.relativeOffset = (finalVPos);

			Anchor.pixelOffset = new Vector2(-xMaqOffset, yMaqOffset);

		}



		float radius = GetRadius();
		for (int k = 0; k < this.ActionButtons.Count; k++) {
			// With 3 action buttons the step is 45, placing them at 45, 90 and 135 degrees, which
			// is up-right, top and up-left.
			float x = radius * Mathf.Cos((45+k*(90/(ActionButtons.Count-1))) * Mathf.Deg2Rad);
			float y = radius * Mathf.Sin((45+k*(90/(ActionButtons.Count-1))) * Mathf.Deg2Rad);
			iTween.MoveTo(ActionButtons[k].gameObject, iTween.Hash("position", new Vector3(x, y, 0), "islocal", true, "time", 0.25f));
		}
		TweenAlpha.Begin(this.gameObject, 0.1f, 1);
		float x1 = radius * 0.75f * Mathf.Cos(270 * Mathf.Deg2Rad);
		float y1 = radius * 0.75f * Mathf.Sin(270 * Mathf.Deg2Rad);
		iTween.MoveTo(ItemButton.gameObject, iTween.Hash("position", new Vector3(x1, y1, 0), "islocal", true, "time", 0.25f));
		// The return button is placed immediately on the item button's destination, so both occupy
		// the same spot.
		ReturnButton.transform.localPosition = new Vector3(x1, y1, 0);
		
		this.Shown = true;
	}

	/// <summary>
	/// Waits 0.1s, then punch-scales the given object by half its size over 0.2s.
	/// </summary>
	private IEnumerator animateButtons(GameObject g)
	{
		yield return new WaitForSeconds(0.1f);
		iTween.PunchScale(g, Vector3.one * 0.5f, 0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// In MAIN the wheel closes and in ITEMS it goes back to the main actions; other states ignore
	/// the close button.
	/// </summary>
	public void CloseButtonPresed() {
		switch(this.MenuState) {
		case "MAIN":
			HideInstant();
			this.MenuState = "CLOSED";
			break;
		case "ITEMS":
			DisplayMainActions();
			break;
		}
	}

	/// <summary>
	/// Moves the glow onto the hovered button with a small local offset, then starts the pulse by
	/// its string name. StopCoroutine with the same string can only stop a coroutine that was
	/// started by name.
	/// </summary>
	public void DisplayButtonGlow(ActionWheelButton actionWheelButton, bool over) {
		string WaitString = "HandleButtonGlow";
		if(over)
		{
			ButtonGlow.alpha = 1;
			ButtonGlow.transform.position = actionWheelButton.transform.position;
			ButtonGlow.transform.localPosition += new Vector3(2.7f , 1, 0);//1 is y axis on actionWheel buttons.
			TweenAlpha.Begin(ButtonGlow.gameObject, 0.1f, 1f);
			StartCoroutine(WaitString);
		}
		else
		{
			ButtonGlow.alpha = 1;
			StopCoroutine (WaitString);
			TweenAlpha.Begin(ButtonGlow.gameObject, 0.1f, 0f);
		}
	}
	
	/// <summary>
	/// Pulses the glow alpha between 0.5 and 1, taking 0.6s per half cycle, until DisplayButtonGlow
	/// stops it.
	/// </summary>
	public IEnumerator HandleButtonGlow()	{
		float fadeTime = 0.5f;
		while (true){
			TweenAlpha.Begin(this.ButtonGlow.gameObject, fadeTime, 0.5f);
			yield return new WaitForSeconds(fadeTime+0.1f);
			TweenAlpha.Begin(this.ButtonGlow.gameObject, fadeTime, 1f);
			yield return new WaitForSeconds(fadeTime+0.1f);
		}
	}

	public void DisplayTooltip(ActionWheelButton actionWheelButton, bool over) {


		// The box is moved away and its text cleared on every call, so a hover that yields no text
		// leaves nothing stale behind.
		InfoBox.transform.position = new Vector3(1000, 1000, 0);

		InfoBoxLabel.text = string.Empty;

		if (over)
		{		
			if (MenuState == "MAIN")
			{
				int val = ActionButtons.FindIndex(x => x == actionWheelButton);
				int textKey = -1;
				switch (val)
				{
				// Slot 0's text follows the same flee-or-defend switch as its icon. A button not
				// found, index -1, or any index of 3 or more falls back to the Item text.
				case 0: textKey = this.Challenge.IsFleeAvailable()?4:0; break;
				case 1: textKey = 1; break;
				case 2: textKey = 2; break;
				default: textKey = 3; break;
				}
				
				InfoBoxLabel.text = LocalizationData.GetData(MainActionDescriptions[textKey]);
			}
			else if (MenuState == "SPELLS")
			{
				Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(actionWheelButton.Data);

				if (ability != null && ability.LocalizedActionWheelName != null)
				{
					InfoBoxLabel.text = ability.LocalizedActionWheelName;
				}
				else
				{
					InfoBoxLabel.text = string.Empty;
				}
			}
			else if (MenuState == "ITEMS")
			{
				// Data holds the slot index written in ITEMS mode. A used item that is not null
				// leaves the text empty, so the box is hidden below.
				if (InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems[Convert.ToInt32(actionWheelButton.Data)] == null) 
				{
					InfoBoxLabel.text = LocalizationData.GetData("NoItem");
				} 
				else if (!InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItemsUsed[Convert.ToInt32(actionWheelButton.Data)]) 
				{
					InfoBoxLabel.text = InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems[Convert.ToInt32(actionWheelButton.Data)].Description;
				}
			}

			if(InfoBoxLabel.text == string.Empty)
			{
				InfoBox.SetActive (false);
				return;
			}
			
			InfoBoxLabel.UpdateNGUIText();
			Vector2 boxSize = NGUIText.CalculatePrintedSize (InfoBoxLabel.text);
			// The background is sized from the printed text size times 4 plus padding; the
			// right-edge check below divides the width by the same 4.
			InfoBoxBG.width = (int) (boxSize.x * 4 + 200);
			InfoBoxBG.height = (int) (boxSize.y * 4 + 100);

			InfoBox.SetActive(over);
			
			Vector3 vector = actionWheelButton.transform.position + Vector3.up * 0.15f;
			vector.x -= 0.15f;
			
			UISprite bg = InfoBox.GetComponentInChildren<UISprite>();
			
			InfoBox.transform.position = vector;
			
			float infoBoxRightEdge = InfoBox.transform.localPosition.x + bg.width / 4f;
			
			vector = InfoBox.transform.localPosition;
			
			// If the box's right edge passes Screen.width, it is shifted left by the overflow but
			// never past local x 0.
			if(infoBoxRightEdge >= Screen.width)
			{
				vector.x = Mathf.Max(vector.x - (infoBoxRightEdge- Screen.width), 0);
			}
			
			InfoBox.transform.localPosition = vector;

		} 
		else 
		{
			InfoBox.SetActive(false);
		}
	}

	/// <summary>
	/// Forwards the choice only if the ability exists and the player has enough spirit; otherwise,
	/// including when the ability is null, it queues the NotEnoughSpirit message. Abilities that
	/// need targets leave the wheel in RETURN, and the rest close it.
	/// </summary>
	public void AbilitySelected(string data, bool isSignatureSkill = false)
  {
		Debug.Log("ActionWheel:: Ability Selected: " + data);
		Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(data);
		if (ability != null && InstancedMonoBehaviour<PlayerInventory>.Instance.HasEnoughSpirit(ability.SpiritCost))
		{
			this.Challenge.ActionSelected(data, this.Target, isSignatureSkill);
			if (ability.TargetCount > 0)
			{
				this.UpdateMenuStateButtons("RETURN");
			}
			else
			{
				HideInstant();
			}
		}
		else
		{
			InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("NotEnoughSpirit", false, 2f);
		}
	}

	/// <summary>
	/// An empty or already used slot only closes the wheel. A valid item is forwarded to the
	/// challenge, and the wheel moves to RETURN unless the item is used the moment it is selected.
	/// </summary>
	public void ItemSelected(int itemIndex)
	{
		Item item = InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItems[itemIndex];
		if (item != null && !InstancedMonoBehaviour<PlayerInventory>.Instance.EquippedItemsUsed[itemIndex])
		{
			this.Challenge.ItemSelected(this.Target, item, itemIndex);
			if (!item.UsedOnSelected)
			{
				this.UpdateMenuStateButtons("RETURN");
				return;
			}
		}
        HideInstant();

    }
}
