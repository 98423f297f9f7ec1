/*
 * Loads per-level stat tables for four playable characters from CSV text assets in Resources. This
 * happens once, in the static constructor, and the tables then serve lookups by character name and
 * level. Each file becomes a list of PCData rows under a lowercase id, so lookups lowercase the
 * name before indexing. A missing or empty file logs an error and leaves that character's list
 * empty, after which every lookup for it returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//This class grabs the character's data from a grid at a particular level.
//Originally, this grid is located at "Content - Shared/Shared Gameplay/Characters/PlayerCharacterData"
//It bases how much xp is need to level, as well as base stats per level.

//To use this, simply call PlayerCharacterData.GetDataForCurrentLevel( playerCharacter ) or
//PlayerCharacterData.GetDataForLevel( "name", level )
public static class PlayerCharacterData
{
    #region Properties

    private const string NATE_DATA_FILENAME = "nate_data";
    private const string TLOB_DATA_FILENAME = "tlob_data";
    private const string MYA_DATA_FILENAME = "mya_data";
    private const string IXVANIX_DATA_FILENAME = "ixvanix_data";

    private const string NATE_DATA_ID = "nate";
    private const string MYA_DATA_ID = "mya";
    private const string IXVANIX_DATA_ID = "ixvanix";
    private const string TLOB_DATA_ID = "tlob";

    /// <summary>
    /// Keyed by the lowercase ids below. All four keys exist even when a file fails to load.
    /// </summary>
    public static Dictionary<string, List<PCData>> Data;

    #endregion

    #region Constructors - Use PlayerCharacterData.GetDataForCurrentLevel() or PlayerCharacterData.GetDataForLevel()

    static PlayerCharacterData()
    {
        Data = new Dictionary<string, List<PCData>>();
        Data.Add(NATE_DATA_ID, new List<PCData>());
        Data.Add(TLOB_DATA_ID, new List<PCData>());
        Data.Add(MYA_DATA_ID, new List<PCData>());
        Data.Add(IXVANIX_DATA_ID, new List<PCData>());

        // Each file is split on newline characters only, and AddData treats the first line as a
        // header.
        TextAsset dataFile = Resources.Load<TextAsset>(NATE_DATA_FILENAME);
        if (dataFile != null && dataFile.text != string.Empty)
        {
            string[] data = dataFile.text.Split('\n');
            AddData(NATE_DATA_ID, data);
            // The asset is unloaded after its lines have been parsed into PCData rows.
            Resources.UnloadAsset(dataFile);
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!! ---------> Could Not Load Nate Data File from Resources <----------- !!!!!!!!!!!!");
        }

        dataFile = Resources.Load<TextAsset>(TLOB_DATA_FILENAME);
        if (dataFile != null && dataFile.text != string.Empty)
        {
            string[] data = dataFile.text.Split('\n');
            AddData(TLOB_DATA_ID, data);
            Resources.UnloadAsset(dataFile);
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!! ---------> Could Not Load Tlob Data File from Resources <----------- !!!!!!!!!!!!");
        }

        dataFile = Resources.Load<TextAsset>(MYA_DATA_FILENAME);
        if (dataFile != null && dataFile.text != string.Empty)
        {
            string[] data = dataFile.text.Split('\n');
            AddData(MYA_DATA_ID, data);
            Resources.UnloadAsset(dataFile);
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!! ---------> Could Not Load Mya Data File from Resources <----------- !!!!!!!!!!!!");
        }

        dataFile = Resources.Load<TextAsset>(IXVANIX_DATA_FILENAME);
        if (dataFile != null && dataFile.text != string.Empty)
        {
            string[] data = dataFile.text.Split('\n');
            AddData(IXVANIX_DATA_ID, data);
            Resources.UnloadAsset(dataFile);
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!! ---------> Could Not Load IxvaNix Data File from Resources <----------- !!!!!!!!!!!!");
        }
	}

    #endregion

    #region Methods

    /// <summary>
    /// Skips row 0 as a header, and skips any row that ParseCsvLine splits into fewer than nine
    /// columns. Column 0 is never read; columns 1 to 8 are level, health, strength, intelligence,
    /// speed, defense, resistance and XP to next level. Returns false only when there is no line
    /// after the header, and the constructor ignores the result.
    /// </summary>
    private static bool AddData(string id, string[] dataRows)
    {
        if (dataRows.Length > 1)
        {
            for (int i = 1; i < dataRows.Length; i++)
            {
                string[] dataCols = LAHelpers.ParseCsvLine(dataRows[i]);
                if (dataCols.Length >= 9)
                {
                    int level = 1;
                    int health = 1;
                    int strength = 1;
                    int intelligence = 1;
                    int speed = 1;
                    int defence = 1;
                    int resistance = 1;
                    int xpToNextLevel = 320;

                    // A failed parse logs the row and column. TryParse writes 0 to the out
                    // variable on failure, so that stat becomes 0 rather than the initial value
                    // set above.
                    if (!int.TryParse(dataCols[1], out level))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: level");
                    }
                    if (!int.TryParse(dataCols[2], out health))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: health");
                    }
                    if (!int.TryParse(dataCols[3], out strength))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: strength");
                    }
                    if (!int.TryParse(dataCols[4], out intelligence))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: intelligence");
                    }
                    if (!int.TryParse(dataCols[5], out speed))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: speed");
                    }
                    if (!int.TryParse(dataCols[6], out defence))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: defense");
                    }
                    if (!int.TryParse(dataCols[7], out resistance))
                    {
                        Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: resistance");
                    }
					if (!int.TryParse(dataCols[8], out xpToNextLevel))
					{
						Debug.LogError("Failed to Load " + id + " data -- row# " + i + " col: xpToNextLevel");
					}

                    // The constructor takes strength, speed, then intelligence, which differs from
                    // the file's column order of intelligence then speed.
                    PCData data = new PCData(level, health, strength, speed, intelligence, defence, resistance, xpToNextLevel);
                    // Rows are appended in file order, and duplicate levels are kept.
                    Data[id].Add(data);
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks up the row using the character's Name and Level.
    /// </summary>
    public static PCData GetDataForCurrentLevel(PlayerCharacter pc)
    {
        return GetDataForLevel(pc.Name, pc.Level);
    }

    /// <summary>
    /// The name is lowercased, so "Nate" and "nate" match. A name outside the four ids throws
    /// KeyNotFoundException from the dictionary indexer. If no row has the level, Find returns
    /// null; if several do, the first in file order wins.
    /// </summary>
    public static PCData GetDataForLevel(string name, int level)
    { 
        PCData data = Data[name.ToLower()].Find(x => x.Level == level);
        return data; 
    }

    #endregion

	/// <summary>
	/// Holds one row's values. XPRequiredForNext comes from column 8 of the file.
	/// </summary>
	public class PCData
	{
		public int DefenseAtLevel;
		public int Level;
		public int MaxHealth;
		public int StrengthAtLevel;
		public int SpeedAtLevel;
		public int IntelligenceAtLevel;
		public int ResistanceAtLevel;
		public int XPRequiredForNext;

		public PCData(int level, int maxHealth, int strengthAtLevel, int speedAtLevel, int intelligenceAtLevel,
						int defenseAtLevel, int resistance, int xpRequiredForNext)
		{
			DefenseAtLevel = defenseAtLevel;
			Level = level;
			MaxHealth = maxHealth;
			StrengthAtLevel = strengthAtLevel;
			SpeedAtLevel = speedAtLevel;
			IntelligenceAtLevel = intelligenceAtLevel;
			ResistanceAtLevel = resistance;
			XPRequiredForNext = xpRequiredForNext;
		}
	}
}
