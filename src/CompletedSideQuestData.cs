/*
 * Tracks which of a side quest's three objectives were completed, keeping a static in-memory list
 * that mirrors a string array stored under the "CompletedSideQuests" key. LoadData clears the list
 * and rebuilds it from the stored strings. SaveData appends a new "id_bool_bool_bool" entry to
 * storage, flushes it, then parses that same string back into an object and adds it to the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompletedSideQuestData
{
	public int Id;
	public bool[] CompletedObjectives = new bool[3];

	public CompletedSideQuestData(int id, bool b1, bool b2, bool b3)
	{
		Id = id;
		CompletedObjectives[0] = b1;
		CompletedObjectives[1] = b2;
		CompletedObjectives[2] = b3;
	}

	private CompletedSideQuestData(string s)
	{
		Deserialize(s);
	}

	public static List<CompletedSideQuestData> CompletedSideQuests = new List<CompletedSideQuestData> ();

	public static CompletedSideQuestData GetDataById(int id)
	{
		// Returns the first match, or null when no entry has that id.
		return CompletedSideQuests.Find (x => x.Id == id);

	}

	public static void LoadData()
	{
		CompletedSideQuests.Clear ();
		string[] list = PlayerPrefsX.GetStringArray ("CompletedSideQuests");
		foreach(string s in list)
		{
			CompletedSideQuests.Add (new CompletedSideQuestData (s));
		}
	}

	public static CompletedSideQuestData SaveData(int id, bool obj1, bool obj2, bool obj3)
	{
		// Concatenated bools become "True"/"False", which bool.Parse accepts; id 7 with true,
		// false, true gives "7_True_False_True".
		string str = id + "_" + obj1 + "_" + obj2 + "_" + obj3;
		string[] stringData = PlayerPrefsX.GetStringArray ("CompletedSideQuests");
		List<string> ls = new List<string> (stringData);

		// The entry is appended without checking for an existing id, so one id can appear more
		// than once.
		ls.Add (str);
		PlayerPrefsX.SetStringArray ("CompletedSideQuests", ls.ToArray ());
		P31Prefs.synchronize ();

		CompletedSideQuestData data = new CompletedSideQuestData (str);
		CompletedSideQuests.Add (data);
		return data;
	}

	private void Deserialize(string data)
	{
		string[] split = data.Split ('_');
		// Expects at least four underscore-separated parts; ToInt32 and bool.Parse throw on
		// malformed text.
		Id = System.Convert.ToInt32 (split [0]);
		CompletedObjectives [0] = bool.Parse (split [1].ToString());
		CompletedObjectives [1] = bool.Parse (split [2].ToString());
		CompletedObjectives [2] = bool.Parse (split [3].ToString());
	}
}
