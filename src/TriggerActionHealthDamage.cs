/*
 * A trigger action that takes damage from every living character in the team. A character brought
 * to 0 or below is clamped to 0, and the current level reloads after 2.5 seconds. A survivor who
 * would die from one more hit sets the trigger's NewStage, 1 for Tlob and 2 for Nate, before the
 * trigger is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActionHealthDamage : GenericTriggerAction
{
	public int damage;

	public PlayerTeam team;

	public List<UpdatedCombatChallengeEntity> PlayersEntities;

	private GUIText displayDamage;

	private System.Collections.IEnumerator Delay()
	{
		Debug.Log("start to wait");
		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel(Application.loadedLevel);
	}

	public override void DoAction(TriggerBase b)
	{
		PlayerCharacter[] characters = team.GetAllCharacters();
		int playerCount = characters.Length;
		PlayerCharacter[] array = team.GetAllCharacters();
		foreach (PlayerCharacter pc in array)
		{
			if (pc.Hitpoints > 0)
			{
				// Characters already at 0 are skipped, so the dead take no further damage.
				pc.Hitpoints -= damage;
				if (pc.Hitpoints <= 0)
				{
					Debug.Log(pc.Name + " died");
					pc.Hitpoints = 0;
					Debug.Log("You loose!");
					StartCoroutine("Delay");
				}
				else
				{
					Debug.Log(pc.Name + " took " + damage + " damage, remained health : " + pc.Hitpoints);
					// This looks one hit ahead. With damage 4, a character at 10 drops to 6, and 6
					// minus 4 is still positive, so nothing changes. A character at 7 drops to 3,
					// and 3 minus 4 is at most 0, so the stage is set. If both characters qualify,
					// the one later in the array sets the final stage.
					if (pc.Hitpoints - damage <= 0)
					{
						if (pc.Name == "Tlob")
						{
							b.NewStage = 1;
							Debug.Log("Tlob won't survive next time");
						}
						else if (pc.Name == "Nate")
						{
							b.NewStage = 2;
							Debug.Log("Nate won't survive next time");
						}
					}
				}
			}
		}
		b.Use();
	}
}
