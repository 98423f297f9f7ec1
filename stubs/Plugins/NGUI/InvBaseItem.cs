// Replacement for the NGUI UI library's inventory example InvBaseItem (an item template), written from the game's callers.
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	/// <summary>Item ID within its database (the low 16 bits of a full item ID).</summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>Prefab shown on the InvAttachmentPoint of the slot when equipped.</summary>
	public GameObject attachment;
	public Color color = Color.white;
	public string iconName = "";
}
