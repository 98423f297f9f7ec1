/*
 * Runs once to compare two trait percentages and branch the comic path. Like the plain version, it
 * toggles success or failure object lists with ties going to success only in greater-than mode. It
 * also re-points thisWaypoint.Next to the success or failure waypoint, so the next move forward
 * from this waypoint follows the branch. Started and Finished are set together, so the event does
 * not block.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableObjectsBasedOnTraits_2 : ComicPanelEvent
{

    public Trait.TraitType Trait;
    public Trait.TraitType CompareTo;
    public List<GameObject> EnableOnSuccess;
    public List<GameObject> DisableOnSuccess;
    public List<GameObject> EnableOnFailure;
    public List<GameObject> DisableOnFailure;
    public ComicWaypoint successWaypoint;
    public ComicWaypoint failureWaypoint;
    public ComicWaypoint thisWaypoint;
    public bool SuccessIfGreaterThan = true;


    public override void Execute()
    {

        if (Started)
            return;

        Started = true;
        Finished = true;

        var valueTrait = PlayerTeam.Instance.GetTraitPercentage(Trait);
        var compareTrait = PlayerTeam.Instance.GetTraitPercentage(CompareTo);

        Debug.Log(string.Format("Comparing {0} ({1}) with {2} ({3})", Trait, valueTrait, CompareTo, compareTrait));
        if (SuccessIfGreaterThan)
        {
            if (valueTrait >= compareTrait)
                DoSuccess();
            else
                DoFailure();
        }
        else
        {
            if (valueTrait < compareTrait)
                DoSuccess();
            else
                DoFailure();
        }

    }

    private void DoSuccess()
    {
        // The waypoint link is rewritten on each run of a branch, so whichever branch runs last
        // sets where the comic goes next.
        thisWaypoint.Next = successWaypoint;
        foreach (var enable in EnableOnSuccess)
        {
            enable.SetActive(true);
        }

        foreach (var disable in DisableOnSuccess)
        {
            disable.SetActive(false);
        }
    }

    private void DoFailure()
    {
        thisWaypoint.Next = failureWaypoint;
        foreach (var enable in EnableOnFailure)
        {
            enable.SetActive(true);
        }

        foreach (var disable in DisableOnFailure)
        {
            disable.SetActive(false);
        }
    }
}
