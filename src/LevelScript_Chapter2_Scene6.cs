/*
 * Ends chapter 2 and lets the player resume partway through the scene. Each arrival at a listed
 * comic waypoint stores that waypoint's list index in PlayerPrefs and saves level data. On start,
 * a stored index teleports the comic view back to that waypoint. Skipping or finishing the scene
 * deletes the stored index. Finishing also marks chapter 2 complete and returns to the chapter
 * selection menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelScript_Chapter2_Scene6 : LevelScript
{
    private const string _comicWaypointSaveKey = "ComicWaypointSaveChapter2s6";

    public static readonly int SaveID = 7;

    public GameObject Panel331;
    public GameObject Panel3312;
    public List<ComicWaypoint> ComicWaypointSaveSpots;

    public GameObject Panel3241;
    public GameObject Panel3242;
    [SavedData("C2_CrystalsOrFracking", typeof(int), -1, true, false)]
    public int CrystalsOrFracking = -1;

    private void Start()
    {
        DoSceneLoad();

        InstancedMonoBehaviour<ComicInputHandler>.Instance.ArrivedAtWaypoint += Instance_ArrivedAtWaypoint;

        var index = PlayerPrefs.GetInt(_comicWaypointSaveKey, -1);
        // A value of -1 means no waypoint was saved. An index past the end of the list, such as 4
        // when there are four spots, is only logged, and the scene starts normally.
        if (index != -1)
        {
            if (index >= ComicWaypointSaveSpots.Count)
            {
                Debug.Log("Tried to load comic waypoint save data with non existing index! index: " + index);
            }
            else
            {
                InstancedMonoBehaviour<ComicInputHandler>.Instance.TeleportTo(ComicWaypointSaveSpots[PlayerPrefs.GetInt(_comicWaypointSaveKey)]);
            }
        }
    }

    public void ClearSavePoints()
    {
        PlayerPrefs.SetInt(_comicWaypointSaveKey, -1);
    }

    private void Instance_ArrivedAtWaypoint(ComicWaypoint wp)
    {
        for (int i = 0; i < ComicWaypointSaveSpots.Count; i++)
        {
            // Waypoints that are not in the list are ignored, and the first matching slot wins.
            if (ComicWaypointSaveSpots[i] == wp)
            {
                PlayerPrefs.SetInt(_comicWaypointSaveKey, i);
                PlayerPrefs.Save();
                SaveLevelData();
                break;
            }
        }
    }

    protected override void SkipToNextScene()
    {
        PlayerPrefs.DeleteKey(_comicWaypointSaveKey);
        PlayerPrefs.Save();
        Application.LoadLevel("Chapter2_Scene1");
    }

    public void LoadNextPart()
    {
        PlayerPrefs.DeleteKey(_comicWaypointSaveKey);
        PlayerPrefs.Save();
        SaveAutoData();
        GC.Collect();
        Quest.ChainProgress.ChapterCompleted(2);
        P31Prefs.setInt("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO, SaveID);
        P31Prefs.setInt("CompletedChapter", 2);
        Application.LoadLevel("ChapterSelectionMenu");
    }

    private void Hide331IfFlee(OutcomePanelHandler outcome)
    {
        // When the player flees the challenge, both 331 panels are hidden and Mayor is stored as
        // the Choice preference.
        if (outcome.Outcome == ChallengeOutcome.PLAYER_FLEE)
        {
            Panel331.SetActive(false);
            Panel3312.SetActive(false);
            PlayerPrefs.SetString("Choice", "Mayor");
            PlayerPrefs.Save();
        }
    }

    private void Activate3241or3242()
    {
        // No recorded choice (-1) shows Panel3242; any recorded value shows Panel3241.
        if (CrystalsOrFracking == -1)
        {
            Debug.Log("Crystals or fracking choice not made, choosing crystals");
            Panel3242.SetActive(true);
        }
        else
        {
            Panel3241.SetActive(true);
        }
    }
}
