/*
 * Sets GameMenu's inventory menu from which STAGE_ progress keys exist, then starts the level
 * script's scene load. Keys are checked from ALL down to TWO, so the latest chapter with progress
 * wins. With no progress, chapters one and two share one inventory.
 */
using UnityEngine;

public class ChapterSelectionShowCorrectInventory : MonoBehaviour
{

	public GameObject Chapter1and2Inv;
	public GameObject Chapter3Inv;
	public GameObject Chapter4Inv;
	
	// Use this for initialization
	void Start ()
	{
		// If any of the three menus is unassigned, no menu is picked and the scene load is not
		// started.
		if(Chapter1and2Inv != null && Chapter3Inv != null && Chapter4Inv != null)
		{
			// Enum ToString gives the flag name, so keys such as "STAGE_FOUR" match the ones
			// GetStage reads.
			if(P31Prefs.hasKey("STAGE_" + ChapterSelectionMenuHandler.Chapters.ALL))
			{
				GameMenu.Instance.InventoryMenu = Chapter4Inv;
			}
			else if(P31Prefs.hasKey("STAGE_" + ChapterSelectionMenuHandler.Chapters.FOUR))
			{
				GameMenu.Instance.InventoryMenu = Chapter4Inv;
			}
			else if(P31Prefs.hasKey("STAGE_" + ChapterSelectionMenuHandler.Chapters.THREE))
			{
				GameMenu.Instance.InventoryMenu = Chapter3Inv;
			}
			else if(P31Prefs.hasKey("STAGE_" + ChapterSelectionMenuHandler.Chapters.TWO))
			{
				GameMenu.Instance.InventoryMenu = Chapter1and2Inv;
			}
			else
			{
				GameMenu.Instance.InventoryMenu = Chapter1and2Inv;
			}
			
			LevelScript.Instance.ExternalDoSceneLoad();
		}
	}
}
