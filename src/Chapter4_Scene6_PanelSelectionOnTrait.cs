/*
 * After its challenge ends with any outcome but a player loss, shows the monster panels when the
 * character fetched as "IxvaNix" has more monster than human trait points, and the human panels
 * otherwise, ties included. The anonymous handler is never removed, so it runs on every later
 * matching end.
 */
using UnityEngine;

public class Chapter4_Scene6_PanelSelectionOnTrait : MonoBehaviour 
{
	public UpdatedCombatChallenge challenge;
	
	public GameObject humanTraitPanels;
	public GameObject monsterTraitPanels;

	void Start() 
	{
		if (challenge == null) 
		{
			challenge = GetComponent<UpdatedCombatChallenge>();
		}
		
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended += delegate(Challenge endedChallenge, ChallengeOutcome outcome) 
		{
			if (endedChallenge == challenge) 
			{
				if (outcome != ChallengeOutcome.PLAYER_LOSS) 
				{
					PlayerCharacter player = InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("IxvaNix");
					
					float monsterTraits = player.GetTraitPoints(Trait.TraitType.MONSTER);
					float humanTraits = player.GetTraitPoints(Trait.TraitType.HUMAN);
					
					if (monsterTraits > humanTraits) 
					{
						monsterTraitPanels.SetActive(true);
					} 
					else 
					{
						humanTraitPanels.SetActive(true);
					}
				}
			}
		};
	}

	void Update() 
	{
	}
}
