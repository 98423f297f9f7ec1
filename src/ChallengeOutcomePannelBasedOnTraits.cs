/*
 * Picks a comic branch after one combat challenge by comparing two of the player team's trait
 * percentages. Start binds the challenge and subscribes to the challenge observer's start and
 * post-cleared-screen end events. When that challenge starts, Ixvanix gets a kerchief weapon if
 * none is equipped. When it ends in anything but a player loss, the success or failure object
 * lists are toggled and the comic input handler is pointed at the matching waypoint. Each handler
 * unsubscribes itself once it has acted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeOutcomePannelBasedOnTraits : MonoBehaviour
{
    public UpdatedCombatChallenge challenge;
    public Trait.TraitType Trait;
    public Trait.TraitType CompareTo;
    public List<GameObject> EnableOnSuccess;
    public List<GameObject> DisableOnSuccess;
    public List<GameObject> EnableOnFailure;
    public List<GameObject> DisableOnFailure;
    public ComicWaypoint successWaypoint;
    public ComicWaypoint failureWaypoint;

	// Use this for initialization
	void Start () 
	{
        // The component on this object is used only when none was assigned in the inspector.
        if (challenge == null)
        {
            challenge = GetComponent<UpdatedCombatChallenge>();
        }

        InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += ChallengeStarted;
        InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += ChallengeEnded;
    }

    private void ChallengeStarted(Challenge startedChallenge, bool restart)
    {
        if (startedChallenge == challenge)
        {
            if (PlayerTeam.Instance.Ixvanix != null)
            {
                ItemDatabase.ItemData kerchief = LevelScript.ItemDatabase.Get("KERCHIEF_1");
                // The kerchief is added to the player inventory and then equipped from there, and
                // only into an empty weapon slot.
                if (PlayerTeam.Instance.Ixvanix.Equipment.Weapon == null)
                {
                    EquipmentInventory.EquipmentInstance item = PlayerInventory.Instance.EquipmentInventory.AddItemByID(kerchief.ID);
                    PlayerTeam.Instance.Ixvanix.Equipment.EquipItem(item, PlayerEquipSlot.WEAPON);
                }
            }

            // Because the handler is removed here, a restart of the same challenge does not add a
            // second kerchief.
            InstancedMonoBehaviour<ChallengeObserver>.Instance.Started -= ChallengeStarted;
        }
    }

    private void ChallengeEnded(Challenge endedChallenge, ChallengeOutcome outcome)
    {
        // A player loss is ignored and the handler stays subscribed, so the end of a retried
        // challenge still picks a branch.
        if (endedChallenge == challenge && outcome != ChallengeOutcome.PLAYER_LOSS)
        {
            // Ties count as success: with both traits at 0.4, the success lists and
            // successWaypoint are used.
            float playerTraitPercentage = PlayerTeam.Instance.GetTraitPercentage(Trait);
            float compareToTraitPercentage = PlayerTeam.Instance.GetTraitPercentage(CompareTo);

            //Determine outcome based on trait.
            if (playerTraitPercentage >= compareToTraitPercentage)
            {
                foreach(GameObject go in EnableOnSuccess)
                {
                    go.SetActive(true);
                }

                foreach (GameObject go in DisableOnSuccess)
                {
                    go.SetActive(false);
                }

                InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = successWaypoint;
            }
            else
            {
                foreach (GameObject go in EnableOnFailure)
                {
                    go.SetActive(true);
                }

                foreach (GameObject go in DisableOnFailure)
                {
                    go.SetActive(false);
                }

                InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = failureWaypoint;
            }

            InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen -= ChallengeEnded;
        }
    }
}
