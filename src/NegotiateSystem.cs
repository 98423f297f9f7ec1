using System;
using UnityEngine;

/// <summary>
/// Box that plays a negotiation line entry by entry, advancing on Space or left click like
/// DialogSystem, then applies the line's outcome and hands the line back to the caller.
/// </summary>
public class NegotiateSystem : InstancedMonoBehaviour<NegotiateSystem>
{
	public UILabel TextLabel;

	public UI2DSprite TalkerLeft;

	public UI2DSprite TalkerRight;

	public bool IsShown;

	private NegotiateLine currentLine;

	private int currentEntryIndex;

	private float currentStartTime;

	private Action<NegotiateLine> onEnd;

	private void Awake()
	{
		SetInstance(this);
	}

	private void Update()
	{
		if (!IsShown)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
		{
			// Clicks in the first 0.1 seconds are ignored so the click that started the talk does
			// not also skip its first entry.
			if (Time.time >= currentStartTime + 0.1f)
			{
				ShowNextEntry();
			}
		}
	}

	public void StartNegotiate(NegotiateLine line, Action<NegotiateLine> onEnd)
	{
		currentLine = line;
		this.onEnd = onEnd;
		currentEntryIndex = -1;
		currentStartTime = Time.time;
		IsShown = true;
		TextLabel.enabled = true;
		TalkerLeft.enabled = true;
		TalkerRight.enabled = true;
		TalkerLeft.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
		TalkerRight.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
		ShowNextEntry();
	}

	private void ShowNextEntry()
	{
		currentEntryIndex++;
		if (currentEntryIndex >= currentLine.Entries.Count)
		{
			Finish();
			return;
		}
		NegotiateEntry entry = currentLine.Entries[currentEntryIndex];
		if (entry.ClearLeft)
		{
			TalkerLeft.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
		}
		if (entry.ClearRight)
		{
			TalkerRight.sprite2D = DialogSpeakerPortraitDatabase.Empty.Sprite;
		}
		var portrait = DialogSpeakerPortraitDatabase.GetSprite(entry.SpeakerIcon);
		if (portrait != null)
		{
			UI2DSprite talker = entry.Left ? TalkerLeft : TalkerRight;
			talker.sprite2D = portrait.Sprite;
		}
		TextLabel.text = LocalizationData.GetIndexData(currentLine.LocalizationID, entry.LocalizationIndex);
	}

	private void Finish()
	{
		NegotiateLine line = currentLine;
		currentLine = null;
		TextLabel.enabled = false;
		TalkerLeft.enabled = false;
		TalkerRight.enabled = false;
		if (line.Outcome != null)
		{
			line.Outcome.Execute(line, UpdatedCombatChallenge.ActiveChallenge);
		}
		IsShown = false;
		if (onEnd != null)
		{
			onEnd(line);
		}
	}
}
