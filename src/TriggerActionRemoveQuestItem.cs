/*
 * Removes the named quest item from the inventory and queues at most one message: the localized
 * one when LocalizedMessageToShowID is not empty, otherwise MessageToShow when it is not empty.
 */
using UnityEngine;

public class TriggerActionRemoveQuestItem : GenericTriggerAction
{
    public string MessageToShow;
    /// <summary>
    /// Takes priority over MessageToShow whenever it holds any text.
    /// </summary>
    public string LocalizedMessageToShowID; //Provide this instead, to get the message localized best used for backwards compatibility...

    public string QuestItemToRemove;

    public override void DoAction(TriggerBase b)
    {
        InstancedMonoBehaviour<PlayerInventory>.Instance.RemoveQuestItem(QuestItemToRemove);

        if (LocalizedMessageToShowID != string.Empty)
        {
            InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue(LocalizedMessageToShowID);
        }
        else if (MessageToShow != string.Empty)
        {
            InstancedMonoBehaviour<InfoBox>.Instance.AddMessageToQueue(MessageToShow);
        }
        b.Use();
    }
}
