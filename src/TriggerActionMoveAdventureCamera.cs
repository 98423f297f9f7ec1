using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script allows us to setup a trigger action to move the camera to a new waypoint,
/// it uses the InstancedMonoBehaviour<ComicInputHandler> to perform this function
/// </summary>
public class TriggerActionMoveAdventureCamera : GenericTriggerAction
{

    #region Nested Classes

    public enum MoveTriggerSoundPack
    {
        PAPER_PAGE,
        METAL
    }

    //Holds a dictionary of different sound packs that can be played...
    public static readonly Dictionary<MoveTriggerSoundPack, string[]> soundPacks
        = new Dictionary<MoveTriggerSoundPack, string[]>
            {
                { MoveTriggerSoundPack.PAPER_PAGE , new string[] { "adv_mode_panel_slide_forward", "adv_mode_panel_slide_back"}},
                { MoveTriggerSoundPack.METAL , new string[] {"Ladder_Metal_Down_00", "Ladder_Metal_Up_00"}}
            };

    #endregion

    public MoveTriggerSoundPack SoundPack;

    public ComicWaypoint Waypoint;

    /// <summary>
    /// A value of zero or less moves at once; a positive value locks all input until the move.
    /// </summary>
    public float Delay = -1f;


    #region UnityScript Methods

    /// <summary>
    /// During the trigger action we lock the input handler(remove user controll) and move towards the chosen waypoint...
    /// </summary>
    public override void DoAction(TriggerBase b)
    {
        // Ignored while adventure movement is locked, and the trigger is not consumed in that
        // case.
        if (InstancedMonoBehaviour<ComicInputHandler>.Instance.IsLocked(ComicInputHandler.LockType.ADVENTURE_MOVEMENT))
        {
            return;
        }

        if (Delay <= 0f)
        {
            InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(Waypoint);
            // Plays one random clip from the chosen pack at half the effect volume.
            InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayRandomClip(0.5f * SoundManager.EFFECT_SOUND, soundPacks[SoundPack]);
        }
        else
        {
            // Locks everything during the wait; the callback unlocks before moving. If the
            // callback never runs, input stays locked.
            InstancedMonoBehaviour<ComicInputHandler>.Instance.Lock(ComicInputHandler.LockType.ALL);
            LAHelpers.ExecuteIn(Delay, () => {
                InstancedMonoBehaviour<ComicInputHandler>.Instance.Unlock(ComicInputHandler.LockType.ALL);
                InstancedMonoBehaviour<ComicInputHandler>.Instance.AdventureMoveToPoint(Waypoint);
                InstancedMonoBehaviour<SoundManager>.Instance.GetManager("UI").PlayRandomClip(0.5f * SoundManager.EFFECT_SOUND, soundPacks[SoundPack]);
            });
        }


        b.Use();
    }

    #endregion
}
