/*
 * Keeps a combat test scene playable. Every frame it copies the inspector slider into the global
 * time scale and refills the player's spirit pool. While a challenge is running, it also raises
 * Nate and Mya to level 30 and reloads the challenge's fighters from the team members. An
 * on-screen Start button activates and starts the assigned challenge.
 */
using UnityEngine;

public class CombatTestUI : MonoBehaviour {

    public UpdatedCombatChallenge Challenge;
	/// <summary>
	/// Copied into Time.timeScale every frame, so 0 freezes time and 0.5 runs at half speed.
	/// </summary>
	[Range (0,1)]
	public float timeScale = 1f;
    // Use this for initialization
    void Start () {
        AchievementManager.Instance.Authenticate();

        InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit = 100000;
        InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit;
    }

	// Update is called once per frame
	void Update () {
		Time.timeScale = timeScale;
        // Both values go back to 100000 whenever either drops below 50000, e.g. spending current
        // spirit down to 49999 refills it on the next frame.
        if (InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit < 50000 ||
            InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit < 50000)
        {

            InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit = 100000;
            InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit;
        }
        if (InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.Level < 30)
        {
            // Leveling waits for an active challenge because the challenge's fighter is reloaded
            // right after.
            if (UpdatedCombatChallenge.ActiveChallenge != null)
            {
                // The challenge's Nate is loaded from the team member, so it is reloaded after the
                // level change to carry the new level into the fight.
                InstancedMonoBehaviour<PlayerTeam>.Instance.Nate.LevelUp(30);
                if (UpdatedCombatChallenge.ActiveChallenge != null && UpdatedCombatChallenge.ActiveChallenge.Nate != null)
                    UpdatedCombatChallenge.ActiveChallenge.Nate.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Nate);
            }
        }
        if (UpdatedCombatChallenge.ActiveChallenge  != null)
        {
            // Both the team's Mya and the challenge's Mya must exist before she is leveled and
            // reloaded.
            if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null && UpdatedCombatChallenge.ActiveChallenge.Mya != null)
            {
                if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.Level < 30)
                {
                    if (UpdatedCombatChallenge.ActiveChallenge != null)
                    {
                        InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.LevelUp(30);
                        if (UpdatedCombatChallenge.ActiveChallenge != null)
                            UpdatedCombatChallenge.ActiveChallenge.Mya.LoadFromTeamMember(InstancedMonoBehaviour<PlayerTeam>.Instance.Mya);
                    }
                }
            }
        }
	}

    void OnGUI()
    {
        // The button shows only until IsStarted turns true; the challenge object is activated
        // before StartChallenge is called on it.
        if (!Challenge.IsStarted)
        {
            if(GUI.Button(new Rect(100, 0, 100, 60), "Start"))
            {
                Challenge.gameObject.SetActive(true);
                Challenge.StartChallenge(true, null, false);
            }
        }
    }
}
