/*
 * Shows one buff in a bar slot. It fades and punches the icon in once, places it by the buff's
 * index, and swaps a countdown sprite as the buff's currentDuration changes. Sprites come from a
 * table whose keys are one more than the sprite count of each list. Cheer and taunt buffs use a
 * key one higher and index the sprites without the offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeGUIBuffIcon : MonoBehaviour {

	/// <summary>
	/// -1 means no turn seen yet, so a change of currentDuration is detected.
	/// </summary>
	private int currentTurn = -1;
	public UISprite Icon;
	public BaseBuff Buff;

    /// <summary>
    /// Set as animateIcon starts and cleared only when the slot loses its buff, so each assigned
    /// buff animates once.
    /// </summary>
    private bool isRunning;

    /// <summary>
    /// Table key for countdown lookups, set by animateIcon after its 0.5 s wait.
    /// </summary>
    private int duration;

    public UISprite CountDownIcon;

    private readonly Dictionary<int, List<String>> DurationIcons = new Dictionary<int, List<String>>();
    private readonly List<String> oneTurnIcons = new List<String> { "buff countdown 1_1" };
    private readonly List<String> twoTurnsIcons = new List<String> { "buff countdown 2_2",  "buff countdown 2_1" };
    private readonly List<String> threeTurnsIcons = new List<String> { "buff countdown 3_3", "buff countdown 3_2", "buff countdown 3_1" };
    private readonly List<String> fourTurnsIcons = new List<String> { "buff countdown 4_4", "buff countdown 4_3", "buff countdown 4_2", "buff countdown 4_1" };
    private readonly List<String> fiveTurnsIcons = new List<String> { "buff countdown 5_5", "buff countdown 5_4", "buff countdown 5_3", "buff countdown 5_2", "buff countdown 5_1" };

    private void Awake() {
        DurationIcons.Add(1 + 1, oneTurnIcons);
        DurationIcons.Add(1 + 2, twoTurnsIcons);
        DurationIcons.Add(1 + 3, threeTurnsIcons);
        DurationIcons.Add(1 + 4, fourTurnsIcons);
        DurationIcons.Add(1 + 5, fiveTurnsIcons);

    }

    /// <summary>
    /// Returns an empty name for an absent key or an index past the end; for example, (4, 1) gives
    /// the second entry of the three-sprite list.
    /// </summary>
    public String getNameOfCountDownIcon(int buffDuration, int buffCurrentDuration) {
        if (DurationIcons.ContainsKey(buffDuration) && DurationIcons[buffDuration].Count > buffCurrentDuration)
            return DurationIcons[buffDuration][buffCurrentDuration];
        else
            return String.Empty;
    }

	public void DoUpdate(List<BaseBuff> baseBuffs) {

		int index = baseBuffs.IndexOf(Buff);

		if (index < 0) {
			Buff = null;
			Icon.alpha = 0;
            isRunning = false;
            if (CountDownIcon != null) {
                CountDownIcon.alpha = 0;
            }
			currentTurn = -1;
			return;
		}

		// Slots are 45 units apart by index in the full list, so buffs without icons still take up
		// a position.
		this.transform.localPosition = new Vector3(index * 45, 0, 0);

        // Each slot plays the appear animation once, while no animation has started for this
        // slot.
        if (!isRunning) {
			// StartCoroutine runs animateIcon up to its first yield immediately, so isRunning is
			// already true on the next call.
			StartCoroutine(animateIcon());
		} else {
			if (currentTurn != Buff.currentDuration) {
				currentTurn = Buff.currentDuration;
			    // Ordinary buffs change sprite only from turn 2, at index currentTurn - 1; with
			    // key 4 and turn 2 that is index 1.
			    if (currentTurn > 1 && Buff.IconName != "icon_buff_cheer" && Buff.IconName != "icon_buff_taunt") {
			        if (CountDownIcon != null) {
			            CountDownIcon.spriteName = getNameOfCountDownIcon(duration, currentTurn -1);
			        }
			    } else if (Buff.IconName == "icon_buff_cheer" || Buff.IconName == "icon_buff_taunt") {
                    if (CountDownIcon != null) {
                        CountDownIcon.spriteName = getNameOfCountDownIcon(duration, currentTurn);
                    }
			    }
			}
		}
	}

	private IEnumerator animateIcon() {
		isRunning = true;

		TweenAlpha.Begin(Icon.gameObject, 0.5f, 1);
		iTween.PunchScale(Icon.gameObject, Vector3.one, 1.5f);

		yield return new WaitForSeconds(0.5f);
        Debug.Log("CountDownIcon : " + (CountDownIcon != null ? CountDownIcon.spriteName : string.Empty));
        Debug.Log("Icon : " + Icon.spriteName);
        // Buff may have been cleared during the wait, so it is checked again before use.
        if (CountDownIcon != null && Buff != null && Buff.IconName != string.Empty) {
            Debug.Log("Buff Icon Name : " + Buff.IconName);
            // For these two buffs, Duration 2 gives key 3 and the first sprite of the two-sprite
            // list.
            if (Buff.IconName == "icon_buff_cheer" || Buff.IconName == "icon_buff_taunt") {
                duration = Buff.Duration + 1;
                currentTurn = 1;
            }
            else {
			   duration = Buff.Duration;
                currentTurn = 0;
            } 

            CountDownIcon.spriteName = getNameOfCountDownIcon(duration, 0);
            CountDownIcon.alpha = 1;
        }
	}
}
