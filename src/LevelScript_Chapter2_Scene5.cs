/*
 * Handles a choice between two skills. The two public setters record the pick and show or hide the
 * shield object. The two learn methods queue a localized message and give the matching extra skill
 * to the Tlob character.
 */
using UnityEngine;

public class LevelScript_Chapter2_Scene5 : LevelScript
{
    public static readonly int SaveID = 6;

    /// <summary>
    /// Pick values: -1 means no choice yet, 0 means shield and 1 means burst, as written by the
    /// setters below.
    /// </summary>
    [SavedData("c2p5_shieldorburstpick", typeof(int), -1, true, true)]
    public int ShieldOrBurstPick = -1;

    public GameObject shieldObject;

    private void Start()
    {
        DoSceneLoad();
    }

    protected override void SkipToNextScene()
    {
        LoadNextLevel.LoadLevel("Chapter2_Scene6");
    }

    private void LoadNextPart()
    {
        DoSceneSave();
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
        LoadNextLevel.LoadLevel("Chapter2_Scene6");
    }

    public void SetBurstOrShield_Burst()
    {
        ShieldOrBurstPick = 1;
        shieldObject.SetActive(false);
    }

    public void SetBurstOrShield_Shield()
    {
        ShieldOrBurstPick = 0;
        shieldObject.SetActive(true);
    }

    void LearnBurstTwo()
    {
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_BurstTwo", false, 0.5f);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob").AddAdditionalSkill("TLOB_BURST2");
    }

    void LearnTeamShield()
    {
        InstancedMonoBehaviour<InfoBox>.Instance.AddLocalizedMessageToQueue("SkillLearn_TeamShield", false, 0.5f);
        InstancedMonoBehaviour<PlayerTeam>.Instance.GetCharacter("Tlob").AddAdditionalSkill("TLOB_TEAM_SHIELD");
    }
}
