/*
 * Display settings for one dialogue step: speaker icon, side and slot clearing.
 */
using System;

[Serializable]
public class NegotiateEntry
{
	public string SpeakerIcon;

	public bool Left;

	public bool ClearLeft;

	public bool ClearRight;

	public int LocalizationIndex = -1;
}
