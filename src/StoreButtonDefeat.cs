/*
 * Store button on the defeat screen. A click with no menu open first shows the game menu buttons
 * if they are hidden, then toggles the store.
 */
using UnityEngine;

public class StoreButtonDefeat : InstancedMonoBehaviour<StoreButtonDefeat>
{
    private UIButton      _uiButton;
    private bool          _isFirstClick;

    void Awake ()
    {
        _uiButton = transform.GetComponent <UIButton> ();        
        _isFirstClick = true;
        InstancedMonoBehaviour<StoreButtonDefeat>.Initialize ();
    }

    void OnClick ()
    {
        if ( GameMenu.Instance.AnyMenuDisplayed )
            return;

        if ( !GameMenu.Instance.ButtonsDisplayed )
        {
            GameMenu.Instance.ToggleMenuButtons();
            _isFirstClick = false;
        }

        GameMenu.Instance.ToggleStore ();
    }
}
