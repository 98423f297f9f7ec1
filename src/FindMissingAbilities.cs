/*
 * Three seconds after start, reads AbilityList.txt and takes the third space-separated field of
 * each line as an ability ID. Each ID the ability data cannot find is written to
 * MissingAbilityList.txt, and then completion is logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FindMissingAbilities : MonoBehaviour {
    
	void Start () {
        StartCoroutine(GenerateMissingAbilitiesList());
	}
	
	void Update () {
	
	}

    private IEnumerator GenerateMissingAbilitiesList()
    {
        yield return new WaitForSeconds(3);
       
        StreamWriter writer = new StreamWriter("MissingAbilityList.txt");
        StreamReader reader = new StreamReader("AbilityList.txt");
        List<string> missingIDs = new List<string>();
        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            string[] info = line.Split(' ');
            // A line with fewer than three space-separated fields throws here and ends the
            // coroutine before anything is written.
            string id = info[2];
            Ability ability = InstancedMonoBehaviour<AbilityData>.Instance.GetAbility(id);
            if (ability == null)
                missingIDs.Add(id);

        }

        reader.Close();

        int i = 0;
        foreach (string id in missingIDs)
        {
            // Numbering starts at 0 and counts only missing IDs, e.g. the first line reads "0 ID:
            // " followed by the ID.
            string line = i + " ID: " + id;
            writer.WriteLine(line);
            writer.Flush();
            ++i;
        }
        writer.Close();
        Debug.Log("Done!!");
    }
}
