/*
 * Runs the in-game menu bar and the screens it opens. Setting Active slides the whole bar in or
 * out; ButtonsDisplayed slides the button row, and hiding it closes every screen through
 * HideAllMenus. The inventory, stats, exit and store screens are opened one at a time: each toggle
 * closes all the others first. On the chapter selection screen, that screen's own elements are
 * hidden while a menu is open and shown again when it closes. Start must run before anything that
 * calls HideAllMenus, because the stats screen is created there.
 */
using UnityEngine;

public class GameMenu : InstancedMonoBehaviour<GameMenu> 
{
	public GameObject MenuParent;
	public GameObject ButtonsParent;
	public GameObject MenuScreensParent;
	
	public GameObject JournalButton;

	public GameObject InventoryMenu;
	public GameObject StoreUI;
	public GameObject StatsMenuPrefab;
	private GameObject _statsMenu;
	public GameObject ExitMenu;

    public bool IsChapterSelectionScreen = false;

	/// <summary>
	/// Starts true, but the setter does not run for this initial value, so MenuParent keeps its
	/// scene position until Active is first assigned.
	/// </summary>
	private bool menuActive = true;
	public bool Active
	{
		get { return menuActive; }
		// Turning the menu off also hides the buttons, which closes every open screen; the bar is
		// then moved 75 units up, and back to the local origin when turned on.
		set { 
			menuActive = value;
			if (!menuActive) ButtonsDisplayed = false;
			MenuParent.transform.localPosition = menuActive ? new Vector3(0, 0, 0) : new Vector3(0, 75, 0);
		}
	}

    public bool AnyMenuDisplayed
    {
		// True when the store or any of the three screens is open; the null check covers calls
		// made before Start has created the stats screen.
		get { return InstancedMonoBehaviour<StoreUIState>.Instance.IsStoreShowing || InventoryMenu.activeSelf || (_statsMenu != null && _statsMenu.activeSelf) || ExitMenu.activeSelf; }
    }
    
    /// <summary>
    /// Defaults to false, so ChallengeShow without an earlier ChallengeHide leaves the menu
    /// inactive.
    /// </summary>
    bool valueBeforeChallenge;
    public void ChallengeHide()
    {
        valueBeforeChallenge = Active;
        Active = false;
    }

    public void ChallengeShow()
    {
        Active = valueBeforeChallenge;
    }

	private bool buttonsDisplayed = false;
	public bool ButtonsDisplayed
	{
		get { return buttonsDisplayed; }
		set 
		{ 
			buttonsDisplayed = value;
			if (buttonsDisplayed)
			{
				ButtonsParent.SetActive(true);
				iTween.MoveTo( ButtonsParent, iTween.Hash("position", Vector3.zero, "time", .5f, "islocal", true ) );
			}
			else
			{
				HideAllMenus();
				iTween.MoveTo( ButtonsParent, iTween.Hash("position", new Vector3( 0, 200 ), "time", .5f, "islocal", true ) );
				// Deactivation waits for the 0.5 s slide to end and reads the field at that
				// moment, so if the buttons are shown again within that half second they stay
				// active.
				LAHelpers.ExecuteIn( .5f, () => ButtonsParent.SetActive(buttonsDisplayed) );
			}
		}
	}
	
	void Start()
    {
        if (StoreUI != null) Instantiate(StoreUI);
        // The stats screen is created here under MenuScreensParent, keeping local space;
        // HideAllMenus and ToggleStats use it, so they need Start to have run.
        _statsMenu = Instantiate(StatsMenuPrefab) as GameObject;
        _statsMenu.transform.SetParent(MenuScreensParent.transform, false);
        _statsMenu.transform.localPosition = Vector3.zero;
        _statsMenu.transform.localScale = Vector3.one;

		UISprite sprite = null;
		
		if (JournalButton != null) {

			foreach (UISprite cSprite in JournalButton.GetComponentsInChildren<UISprite>()) {
				if (cSprite.gameObject.name == "Sprite") {
					sprite = cSprite;
					break;
				}
			}

			sprite = JournalButton.GetComponentInChildren<UISprite>();
			// The journal button's child sprite is forced to a free aspect ratio at 80 by 80, and
			// both that sprite and the button's normal sprite get the same fixed icon name.
			sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			sprite.SetDimensions(80, 80);
			sprite.spriteName = "GooglePlay_Icon";
			JournalButton.GetComponent<UIButton>().normalSprite = "GooglePlay_Icon";
		}

		// The buttons begin deactivated because the ButtonsDisplayed setter has not run yet to do
		// it.
		ButtonsParent.SetActive(false);

        var gameMenu = GameMenu.Instance;
    }


    private void HideAllMenus()
    {
        InventoryMenu.SetActive(false);
		InstancedMonoBehaviour<StoreUIState>.Instance.CloseStoreUI();
		_statsMenu.SetActive(false);
        ExitMenu.SetActive(false);
    }
    

    public void ToggleInventory()
    {
        ToggleMenu(InventoryMenu);
    }
    
    public void ToggleHints()
    {
        HintToggler.Instance.Toggle();
    }

	/// <summary>
	/// Same tutorial guard as ToggleMenu, but the store path leaves the chapter selection elements
	/// untouched.
	/// </summary>
	public void ToggleStore()
    {
        if (TutorialBox.Instance != null && TutorialBox.Instance.Displaying)
        {
            return;
        }

		 if (InstancedMonoBehaviour<StoreUIState>.Instance.IsStoreShowing)
		 {
			InstancedMonoBehaviour<StoreUIState>.Instance.CloseStoreUI();
		 }
		 else
		 {
			HideAllMenus();
			InstancedMonoBehaviour<StoreUIState>.Instance.OpenStoreUI();
		 }
    }

    /// <summary>
    /// Ignored while a tutorial box is showing. If the menu was open, everything is closed;
    /// otherwise all are closed, then this one is opened and sent a Display message it may ignore.
    /// The old open state goes on, so chapter selection elements return on close and hide on open.
    /// </summary>
    public void ToggleMenu(GameObject menu)
    {
        if (TutorialBox.Instance != null && TutorialBox.Instance.Displaying)
        {
            return;
        }

        var state = menu.activeSelf;

	    if (state) HideAllMenus();
	    else
	    {
		    HideAllMenus();
	        menu.SetActive(true);
	        menu.SendMessage("Display", SendMessageOptions.DontRequireReceiver);
        }

        ToggleMainMenuElements(state);
    }
    
    public void ShowGameCenterAchievements()
    {
        HideAllMenus();
        AchievementManager.Instance.ShowAchievements();
    }
    
    public void ToggleStats()
    {
        ToggleMenu(_statsMenu);
    }

	public void ToggleMenuButtons()
	{
		ButtonsDisplayed = !ButtonsDisplayed;
		// Hiding the buttons closed any open screen, so the chapter selection elements are shown
		// again.
		if (!buttonsDisplayed) ToggleMainMenuElements(true);
	}

    public void ToggleMenuButtons(bool toggle)
    {
        ButtonsDisplayed = toggle;
        if (!buttonsDisplayed) ToggleMainMenuElements(true);
    }

    public void ToggleExit()
    {
        ToggleMenu(ExitMenu);
    }

    void ToggleMainMenuElements(bool state)
    {
        if (IsChapterSelectionScreen)
        {
            if (state)
            {
                ChapterSelectionMenuHandler.Instance.ChapterObject.SetActive(true);
                ChapterSelectionMenuHandler.Instance.UIElements.SetActive(true);
            }
            else
            {
                ChapterSelectionMenuHandler.Instance.ChapterObject.SetActive(false);
                ChapterSelectionMenuHandler.Instance.UIElements.SetActive(false);
            }
        }
    }
}
