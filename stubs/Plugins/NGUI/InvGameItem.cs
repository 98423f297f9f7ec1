// Replacement for the NGUI UI library's inventory example InvGameItem (an item instance), written from the game's callers.
using System;
using UnityEngine;

[Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	[SerializeField] int mBaseItemID = 0;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

	public int baseItemID { get { return mBaseItemID; } }

	/// <summary>The template, looked up in the databases by ID when not given.</summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(baseItemID);
			return mBaseItem;
		}
	}

	/// <summary>Quality and template name, e.g. "Sturdy Sword"; null without a template.</summary>
	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}
