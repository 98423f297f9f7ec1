using UnityEngine;

/// <summary>
/// Will pop up a tutorial window, if it has one :^(
/// </summary>
public class TriggerActionPlayTutorial : GenericTriggerAction
{
	public string TutorialID;			// Tutorial id, should have a KR_Constant entry, aswell as an entry in the TutorialData Class

    /// <summary>
    /// _hasPlayed is per instance and not saved, so "once" lasts only for this object's lifetime.
    /// </summary>
    public bool ShouldOnlyPlayOnce;		// If true, this tutorial will play the first time, and then ignored every time the game is run.
    private bool _hasPlayed;			// Only used if ShouldOnlyPlayOnce is true, keeps track of if the tutorial should be played

    public override void DoAction(TriggerBase b)
    {
        //If its the first time we know we should play the tutorial...
        if ((ShouldOnlyPlayOnce && _hasPlayed == false) || ShouldOnlyPlayOnce == false)
        {
            //...So play it, if shouldonlyplayonce is false, the tutorial will always play...
            InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry(TutorialID,out _hasPlayed);
        }
    }
   
}
