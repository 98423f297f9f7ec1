/*
 * Serializable record describing one named quest item, looked up by ID.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedQuestItemData
{
	public string ID;

	public string Icon;

	public string LocalizationID;

	public AudioClip PickupSound;

	public bool ShowInInventory = true;
}
