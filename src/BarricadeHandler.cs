/*
 * Shows one barricade in the scene by switching placeholder objects on or off to match its
 * Barricade state, and keeps that state in PlayerPrefs under its id. A static set records every id
 * that has been started. Start loads that set once, then restores saved state for a known id or
 * registers a new one, and then calls init to update the visuals. OnDestroy writes the state back.
 * Static flags record whether each sentry kind is unlocked, and a static check reports duplicate
 * ids among the handlers in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

//Ends in "Handler" to show the user that this script is what shows what what the barricade is
//Data about the barricade can be obscured from regular use
//We use Barricade structure to save and load its "persistant data"
public class BarricadeHandler : MonoBehaviour
{
    //How many barricades currently exist in the player's base?
    public static int BarricadeCount = 0;

    // This can be used to count the number of barricades that have been instantiated
    // It's being used to keep track of how many barricades are spawned.
    public static HashSet<string> BarricadesInstantiated = new HashSet<string>();
    /// <summary>
    /// Prefix of the id-list keys. Entries sit at BarricadeID_0, BarricadeID_1 and so on, with no
    /// gaps.
    /// </summary>
    private static string _instantiatedBarricadeIDPrefix = "BarricadeID_";

    [Tooltip("Don't forget to set a unique barricadeID - it is used to save & load its state, ex: BARRICADE_ROOM999_001")]
    public Barricade barricade;

    //Basics
    [Header("General Placeholders")]
    public GameObject nonePlaceholder;
    public GameObject sizeSmallPlaceholder;
    public GameObject sizeMediumPlaceholder;
    public GameObject sizeLargePlaceholder;

    //Barricades
    [Header("Barricade Placeholders")]
    public GameObject smallOffensivePlaceholder;
    public GameObject smallDefensivePlaceholder;
    public GameObject mediumOffensivePlaceholder;
    public GameObject mediumDefensivePlaceholder;
    public GameObject largeOffensivePlaceholder;
    public GameObject largeDefensivePlaceholder;

    //Sentry
    [Header("Sentry Placeholders")]
    public GameObject smallOffensiveSentryLeftPlaceholder;
    public GameObject smallDefensiveSentryLeftPlaceholder;
    public GameObject smallOffensiveSentryRightPlaceholder;
    public GameObject smallDefensiveSentryRightPlaceholder;
    public GameObject mediumOffensiveSentryLeftPlaceholder;
    public GameObject mediumDefensiveSentryLeftPlaceholder;
    public GameObject mediumOffensiveSentryRightPlaceholder;
    public GameObject mediumDefensiveSentryRightPlaceholder;
    public GameObject largeOffensiveSentryLeftPlaceholder;
    public GameObject largeDefensiveSentryLeftPlaceholder;
    public GameObject largeOffensiveSentryRightPlaceholder;
    public GameObject largeDefensiveSentryRightPlaceholder;

	//Sentry Effects
	[Header("Sentry Effects")]
	public ParticleSystem sentryEffectOffensiveLeft;
	public ParticleSystem sentryEffectDefensiveLeft;
	public ParticleSystem sentryEffectOffensiveRight;
	public ParticleSystem sentryEffectDefensiveRight;

	//Sentry Unlocked
	private static bool offensiveSentryUnlocked = false;
	private static bool defensiveSentryUnlocked = false;

    /// <summary>
    /// Reads consecutive keys from index 0 and stops at the first empty value, so the list ends at
    /// the first gap and never goes past 100 entries. Ids are added to the existing set, so calling
    /// this twice adds no duplicates.
    /// </summary>
    public static void LoadIDsOfInstantiatedBarricades()
    {
        for (int i = 0; i < 100; i++)
        {
            string barricadeID = PlayerPrefs.GetString(_instantiatedBarricadeIDPrefix + i);

            if (barricadeID != string.Empty)
            {
                BarricadesInstantiated.Add(barricadeID);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Writes each id at the next index in the set's enumeration order, so the stored order can
    /// differ between saves. Loading only needs the indices to be consecutive.
    /// </summary>
    public static void SaveIDsOfInstantiatedBarricades()
    {
        int i = 0;
        foreach (string barricadeID in BarricadesInstantiated)
        {
            Debug.Log("Saving barricade: " + barricadeID);
            PlayerPrefs.SetString(_instantiatedBarricadeIDPrefix + i, barricadeID);
            i++;
        }
    }

    /// <summary>
    /// Deletes the id keys from index 0 up to the first empty one. Only the stored list is removed;
    /// the in-memory set and each barricade's own BARRICADE.VER1 state key stay as they are.
    /// </summary>
    public static void ClearIDsOfInstantiatedBarricades()
    {
        Debug.Log("Clearing progress");

        for (int i = 0; i < 100; i++)
        {
            string barricadeID = PlayerPrefs.GetString(_instantiatedBarricadeIDPrefix + i);

            if (barricadeID != string.Empty)
            {
                PlayerPrefs.DeleteKey(_instantiatedBarricadeIDPrefix + i);
            }
            else
            {
                break;
            }
        }
    }

    //Initialize Barricade
    void Start()
    {
        // All handlers share the id list, and it is read once per run, by whichever handler starts
        // first.
        if (!_hasBarricadeIDsBeenLoaded)
        {
            LoadIDsOfInstantiatedBarricades();
            _hasBarricadeIDsBeenLoaded = true;
        }

        //If the barricade has been instantiated before, try to get it's state
        if (BarricadesInstantiated.Contains(barricade.id))
        {
            loadBarricade();
        }

        //Otherwise add it to the list of instantiated barricades
        //We'll save the state on destroy in a call to saveBarricade
        else
        {
            // The new id reaches PlayerPrefs only when SaveIDsOfInstantiatedBarricades runs. Until
            // then, a restart treats this barricade as new and does not load its saved state.
            BarricadesInstantiated.Add(barricade.id);
        }

        // Runs after loading, so the placeholders show the restored state rather than the
        // inspector values.
        init();
    }

    public void OnDestroy()
    {
        // Saving here covers scene unloads as well as explicit Destroy calls, so state changed
        // during play is kept.
        saveBarricade();
    }

    //Set the barrier visiblitiy based on state
    public void init()
    {
        // Basic Shape
        nonePlaceholder.SetActive(barricade.type == Barricade.BarricadeType.NONE);
        sizeSmallPlaceholder.SetActive(barricade.type == Barricade.BarricadeType.SMALL);
        sizeMediumPlaceholder.SetActive(barricade.type == Barricade.BarricadeType.MEDIUM);
        sizeLargePlaceholder.SetActive(barricade.type == Barricade.BarricadeType.LARGE);

        // Type
        if (barricade.type == Barricade.BarricadeType.SMALL)
        {
            smallOffensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.OFFENSIVE);
            smallDefensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.DEFENSIVE);
            smallOffensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryLeft);
            smallOffensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryRight);
            smallDefensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryLeft);
            smallDefensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryRight);
        }
        else if (barricade.type == Barricade.BarricadeType.MEDIUM)
        {
            mediumOffensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.OFFENSIVE);
            mediumDefensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.DEFENSIVE);
            mediumOffensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryLeft);
            mediumOffensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryRight);
            mediumDefensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryLeft);
            mediumDefensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryRight);
        }
        else if (barricade.type == Barricade.BarricadeType.LARGE)
        {
            largeOffensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.OFFENSIVE);
            largeDefensivePlaceholder.SetActive(barricade.mode == Barricade.BarricadeMode.DEFENSIVE);
            largeOffensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryLeft);
            largeOffensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryRight);
            largeDefensiveSentryLeftPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryLeft);
            largeDefensiveSentryRightPlaceholder.SetActive(
                barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryRight);
        }

        // Sentries
        mediumOffensiveSentryLeftPlaceholder.SetActive(false);
        mediumOffensiveSentryRightPlaceholder.SetActive(false);
        mediumDefensiveSentryLeftPlaceholder.SetActive(false);
        mediumDefensiveSentryRightPlaceholder.SetActive(false);
        largeOffensiveSentryLeftPlaceholder.SetActive(false);
        largeOffensiveSentryRightPlaceholder.SetActive(false);
        largeDefensiveSentryLeftPlaceholder.SetActive(false);
        largeDefensiveSentryRightPlaceholder.SetActive(false);

        bool visible = false;
        if (barricade.type != Barricade.BarricadeType.NONE)
            visible = true;
        smallOffensiveSentryLeftPlaceholder.SetActive(visible &&
            barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryLeft);
        smallOffensiveSentryRightPlaceholder.SetActive(visible &&
            barricade.mode == Barricade.BarricadeMode.OFFENSIVE && barricade.sentryRight);
        smallDefensiveSentryLeftPlaceholder.SetActive(visible &&
            barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryLeft);
        smallDefensiveSentryRightPlaceholder.SetActive(visible &&
            barricade.mode == Barricade.BarricadeMode.DEFENSIVE && barricade.sentryRight);
    }

    //Save and Load
    public void loadBarricade()
    {
        //Needs a distinct id to save and load, checked against empty string and default in editor as such
        if (barricade.id == string.Empty || barricade.id == "undefined")
        {
            Debug.LogError("A unique barricade id is required to load and save this barricade's state; this barricade's state has been set to default(cleared)");
            return;
        }

        Barricade data = null;

        // Deserialization errors are caught, so a corrupt or unreadable save only logs an error,
        // and the barricade keeps its inspector values.
        try
        {
            // The key joins a format tag to the id. For example, id BARRICADE_ROOM1_001 reads
            // BARRICADE.VER1.BARRICADE_ROOM1_001, the same key saveBarricade writes.
            data = PlayerPrefsSerializer.Load<Barricade>("BARRICADE.VER1." + barricade.id);
        }
        catch
        {
            Debug.LogError("Loading (deserialization) failed for barricade with id=" + barricade.id + "; this barricade's state has been set to default(cleared)");
            data = null;
        }

        if (data == null)
        {
            Debug.LogError("Loading (deserialization) failed with null for barricade with id="
                + barricade.id + "; this barricade's state has been set to default(cleared)");
        }
        else
        {
            // The whole object is replaced, id included, so every saved field takes precedence
            // over what was set in the inspector.
            barricade = data;
        }
    }

    public void saveBarricade()
    {
        //Needs a distinct id to save and load, checked against empty string and default in editor as such
        if (barricade.id == string.Empty || barricade.id == "undefined")
        {
            Debug.LogWarning("A unique barricade id is required to load and save this barricade's state; this barricade's state is not being saved");
            return;
        }
        // Also runs for an unbuilt barricade, so a cleared state overwrites an earlier saved
        // build.
        PlayerPrefsSerializer.Save("BARRICADE.VER1." + barricade.id, barricade);
    }
    
    //Sentry unlock and lock
    public static bool isOffensiveSentryUnlocked()
    {
        return BarricadeHandler.offensiveSentryUnlocked;
    }

    /// <summary>
    /// Static, so the unlock applies to every barricade at once.
    /// </summary>
    public static void setOffensiveSentryUnlocked(bool unlock)
    {
		BarricadeHandler.offensiveSentryUnlocked = unlock;
    }

    public static bool isDefensiveSentryUnlocked()
    {
        return BarricadeHandler.defensiveSentryUnlocked;
    }

    public static void setDefensiveSentryUnlocked(bool unlock)
    {
		BarricadeHandler.defensiveSentryUnlocked = unlock;
    }
    
	/* Return true if the player has build a barricade, return false otherwise */
	public bool hasBarricadeBuild()
	{
		// A barricade counts as built only when both mode and type are set; a size with mode NONE
		// is not built.
		return this.barricade.mode != Barricade.BarricadeMode.NONE && this.barricade.type != Barricade.BarricadeType.NONE;	
	}

    //logic to help keep id's valid
    public static bool uniqueBarricadeIDCheck()
    {
        // Used only as a set of ids; the stored values are never read.
        Hashtable hashtable = new Hashtable();
        // Only handlers that FindObjectsOfType finds in the loaded scenes are compared, not ids
        // stored in PlayerPrefs.
        BarricadeHandler[] barricadeHandlers = GameObject.FindObjectsOfType<BarricadeHandler>();

        for (int i = 0; i < barricadeHandlers.Length; i++)
        {
            if (hashtable.ContainsKey(barricadeHandlers[i].barricade.id))
            {
                // Returns at the first repeated id, so true means every handler found has a
                // distinct id. With no handlers it also returns true.
                return false;
            }
            else
            {
                hashtable.Add(barricadeHandlers[i].barricade.id, string.Empty);
            }
        }
        return true;
    }

    /// <summary>
    /// The first Start sets this so later handlers skip reloading the id list. Being static, it
    /// stays set for the rest of the run.
    /// </summary>
    private static bool _hasBarricadeIDsBeenLoaded = false;
}
