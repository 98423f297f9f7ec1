/*
 * Reacts to one combat challenge in two steps. When it starts, the character in PlayerTeam's
 * Ixvanix gets a KERCHIEF_1 item from the equipment inventory, equipped as weapon, but only if no
 * weapon is held. After it ends without a loss and the post-clear screen is gone, one of three
 * comic panels is shown and ComicInputHandler is pointed at the matching waypoint, chosen by
 * comparing the trait points of the character fetched as "IxvaNix". The start handler removes
 * itself after the first matching start, while the end handler stays subscribed after a loss, so a
 * later end of the same challenge is handled again.
 */
using UnityEngine;

public class Chapter4_Scene2_PanelSelectionOnTrait : MonoBehaviour 
{
	public UpdatedCombatChallenge challenge;
	
	public GameObject humanTraitDefendPanel;
	public ComicWaypoint humanTraitDefendWaypoint;

	public GameObject humanTraitAttackPanel;
	public ComicWaypoint humanTraitAttackWaypoint;

	public GameObject monsterTraitPanel;
	public ComicWaypoint monsterTraitWaypoint;

	private void Start() {
		// Falls back to a component on the same object when none is assigned in the inspector.
		if (challenge == null) {
			challenge = GetComponent<UpdatedCombatChallenge>();
		}

		InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += ChallengeStarted;
		InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += ChallengeEnded;
	}
	
	private void ChallengeStarted(Challenge startedChallenge, bool restart) {
		if (startedChallenge == challenge) {
			if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null) {
				ItemDatabase.ItemData itemData = LevelScript.ItemDatabase.Get("KERCHIEF_1");
				
				// Only an empty weapon slot gets the item; an existing weapon is left in place.
				if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Equipment.Weapon == null) {
					EquipmentInventory.EquipmentInstance instance = InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.AddItemByID(itemData.ID);
					
					InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.Equipment.EquipItem(instance, PlayerEquipSlot.WEAPON);
				}
			}
			
			// Removed on the first start of this challenge, so a later restart does not add
			// another item.
			InstancedMonoBehaviour<ChallengeObserver>.Instance.Started -= ChallengeStarted;
		}
	}
	
	private void ChallengeEnded(Challenge endedChallenge, ChallengeOutcome outcome) {
		if (endedChallenge == challenge) {
			// On a loss no panel is shown and the handler is not removed.
			if (outcome != ChallengeOutcome.PLAYER_LOSS) {
				PlayerCharacter player = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("IxvaNix");

				float monsterTraits = player.GetTraitPoints(Trait.TraitType.MONSTER);
				float humanTraits = player.GetTraitPoints(Trait.TraitType.HUMAN);
				
				// Ties go to the human branch: 3 monster against 3 human points shows a human
				// panel.
				if (monsterTraits > humanTraits) {
					monsterTraitPanel.SetActive(true);
					InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = monsterTraitWaypoint;
				} else {
					// In the human branch a flee shows the defend panel and a win the attack
					// panel; any other outcome shows nothing, yet the handler is still removed
					// below.
					if (outcome == ChallengeOutcome.PLAYER_FLEE) {
						humanTraitDefendPanel.SetActive(true);
						InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = humanTraitDefendWaypoint;
					} else if (outcome == ChallengeOutcome.PLAYER_WIN) {
						humanTraitAttackPanel.SetActive(true);
						InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint = humanTraitAttackWaypoint;
					}
				}
				
				InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen -= ChallengeEnded;
			}
		}
	}
}
