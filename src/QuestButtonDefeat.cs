/*
 * Quest button on the defeat screen. SetupIcon disables it unless
 * Quest.ChainProgress.IsUnlocked(1, 0) holds. A click with no menu open, and with that check
 * passing again, loads the chapter selection scene flagged as coming from defeat.
 */
using UnityEngine;

public class QuestButtonDefeat : InstancedMonoBehaviour<QuestButtonDefeat>
{
	// Use this for initialization
	public void SetupIcon ()
	{
        QuestButtonDefeat.Initialize();
		if ( !Quest.ChainProgress.IsUnlocked (1, 0) )
        {
			try
            {
				transform.GetComponent<UIButton>().isEnabled = (false);
			}
            catch(System.Exception ex)
            {
				Debug.LogError (ex);
			}
		}

	}

	void OnClick ()
	{
        if ( GameMenu.Instance.AnyMenuDisplayed )
            return;

		if ( Quest.ChainProgress.IsUnlocked (1, 0) )
        {
            GameMenu.Instance.ToggleMenuButtons(false);
			Quest.QuestSelectionScreen.FromDefeatScreen = true;
			Application.LoadLevel( "ChapterSelectionMenu" );
		}
	}
	
}
