/*
 * Quest item known by name, not usable from the inventory, whose localized name comes from its
 * NamedQuestItemData.
 */
using System;
using UnityEngine;

[Serializable]
public class NamedQuestItem : Item
{
    public string name;

    public NamedQuestItem(string name)
    {
        // Only name is set here; NamedQuestItemData stays null.
        this.name = name;
    }

    public NamedQuestItem(NamedQuestItemData namedQuestItemData)
    {
        this.NamedQuestItemData = namedQuestItemData;
        // name is copied from the data's ID.
        this.name = namedQuestItemData.ID;
    }

    public NamedQuestItemData NamedQuestItemData
    {
        get;
        set;
    }

    public override bool CanBeUsedInInventory
    {
        get
        {
            return false;
        }
    }

    public override int TargetCount
    {
        get
        {
            return 0;
        }
    }

    public override string LocalizationNameId
    {
        get
        {
            return this.NamedQuestItemData.LocalizationID;
        }
    }
}
