/*
 * Drives this chapter's music and ambience by posting named events to the audio node manager in
 * response to challenge and comic-waypoint events. OnEnable subscribes the handlers. Start
 * restores saved progress flags from PlayerPrefs and picks the opening music, while a coroutine
 * waits to post the first real waypoint's event. Moving to a waypoint posts that waypoint's event
 * and then chooses music. A challenge start switches to battle or boss music, and a challenge end
 * picks music by outcome and the big-door flag. The flags are saved as they change, so resumed
 * play restores the matching track.
 */
using UnityEngine;
using System.Collections;

public class Audio_Chapter3_Adv : Singleton<Audio_Chapter3_Adv>
{
    /// <summary>
    /// Set when the panels 3_0 waypoint plays mysterious music and cleared when room 4 switches to
    /// cave music. Room 4 only switches while this is true.
    /// </summary>
    bool comicEventPassed;
    /// <summary>
    /// Once true, the waypoint and challenge-end handlers keep the WhatsInThere music instead of
    /// returning to earlier tracks.
    /// </summary>
    bool bigDoorPlaying;

    void OnEnable()
    {
        // The handlers subscribe to instances looked up at enable time, so these observers must
        // already exist then.
        InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += HandleStarted;
        InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended += HandleEnded;
        InstancedMonoBehaviour<ChallengeObserver>.Instance.EndedPostClearedScreen += HandleEndedPostClearedScreen;
        InstancedMonoBehaviour<ComicInputHandler>.Instance.MovingToWaypoint += HandleMovingToWaypoint;
    }

    void HandleMovingToWaypoint(ComicWaypoint wp)
    {
        UnityEngine.Debug.Log("//////////////////////////////////// MI: " + wp);

        // The waypoint's name doubles as the event name, but the event target is the handler's
        // current waypoint object, not wp itself.
        AudioNodesManager.PostEvent(wp.name, InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.gameObject);
        ChooseMusic(wp);
    }

    void HandleEndedPostClearedScreen(Challenge challenge, ChallengeOutcome outcome)
    {
        AudioNodesManager.PostEvent(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.name, InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.gameObject);
    }

    /// <summary>
    /// A loss plays the game-over music. Otherwise music returns to the cave track, or to
    /// WhatsInThere once the big door has been reached.
    /// </summary>
    void HandleEnded(Challenge challenge, ChallengeOutcome outcome)
    {
        if(outcome == ChallengeOutcome.PLAYER_LOSS)
        {
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.GameOver, gameObject);
        }
        else if(!bigDoorPlaying)
        {
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.StartCaveMusic, gameObject);
        }
        else
        {
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.WhatsInThere, gameObject);
        }
    }

    /// <summary>
    /// Matches on the waypoint name, and unlisted waypoints change nothing. Each flag change is
    /// written out at once with PlayerPrefs.Save. For example, visiting panels 3_0 and then room 4
    /// before room 8 plays mysterious music, then cave music, and leaves the saved flag at 0. After
    /// room 8, both of those cases are skipped.
    /// </summary>
    public void ChooseMusic(ComicWaypoint wp)
    {
        switch (wp.name)
        {
            case "Waypoint_panels_3_0":
                if (!bigDoorPlaying)
                {
                    AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.MysteriousMusic, gameObject);
                    comicEventPassed = true;
                    PlayerPrefs.SetInt("CH3_advMode_ComicEventPassed", 1);
                    PlayerPrefs.Save();
                }
                break;

            case "WP_Room_4":
                if (comicEventPassed && !bigDoorPlaying)
                {
                    AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.StartCaveMusic, gameObject);
                    comicEventPassed = false;
                    PlayerPrefs.SetInt("CH3_advMode_ComicEventPassed", 0);
                    PlayerPrefs.Save();
                }
                break;

            // Unlike panels 3_0, this waypoint plays mysterious music regardless of the flags and
            // saves nothing.
            case "Waypoint_panels_4_0_0":
                AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.MysteriousMusic, gameObject);
                break;
            case "WP_Room_8":

                if (!bigDoorPlaying)
                {
                    AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.WhatsInThere, gameObject);
                    bigDoorPlaying = true;
                    PlayerPrefs.SetInt("CH3_advMode_bigDoorPlaying", 1);
                    PlayerPrefs.Save();
                }
                break;

            // Prison music plays on every visit, and its saved flag takes precedence over the
            // big-door flag in Start.
            case "WP_Elevator":
                AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.ChrystalPrison, gameObject);
                PlayerPrefs.SetInt("CH3_advMode_ChrystalPrison", 1);
                PlayerPrefs.Save();
                break;
        }
    }

    /// <summary>
    /// Ambience is stopped before any battle music starts. The one named challenge gets boss music
    /// instead.
    /// </summary>
    void HandleStarted(Challenge challenge, bool beforeInitialization)
    {
        AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.AMBIENCE.StopAmbience, gameObject);

        if (challenge.name == "Room19_1Armorhulk_2SharkScorpions")
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.BossMusicChallenge, gameObject);
        else
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.StartBattleMusic, gameObject);
    }

    /// <summary>
    /// Polls once per frame until the handler has a current waypoint other than WP_BEGIN, then
    /// posts that waypoint's event on it.
    /// </summary>
    IEnumerator WaitUntilWaypointValid()
    {
        while (InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint == null || InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.name == "WP_BEGIN")
        {
            UnityEngine.Debug.Log(".....waiting");
            yield return null;
        }
        AudioNodesManager.PostEvent(InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.name, InstancedMonoBehaviour<ComicInputHandler>.Instance.CurrentWaypoint.gameObject);	
    }

    void Start()
    {
        StartCoroutine(WaitUntilWaypointValid());

        // A missing key reads as 0, so a fresh save starts with the flag false.
        if (PlayerPrefs.GetInt("CH3_advMode_ComicEventPassed") != 0)
        {
            comicEventPassed = true;
        }
        else
        {
            comicEventPassed = false;
        }

        // Priority order is prison, then big door, then cave music. Exactly one opening track is
        // posted.
        if (PlayerPrefs.GetInt("CH3_advMode_ChrystalPrison") != 0)
        {
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.ChrystalPrison, gameObject);
        }
        else if (PlayerPrefs.GetInt("CH3_advMode_bigDoorPlaying") != 0)
        {
            bigDoorPlaying = true;
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.WhatsInThere, gameObject);
        }
        else
        {
            bigDoorPlaying = false;
            AudioNodesManager.PostEvent(AUDIO_Chp3_AdvMode.MUSIC.StartCaveMusic, gameObject);
        }
    }
}
