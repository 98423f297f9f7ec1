using System.Collections;
using UnityEngine;





public class RetryMessageButton : InstancedMonoBehaviour<RetryMessageButton> {
	
	
	private UIPlayManagedSound _clickSound;
	private bool _isClicked;
	public bool IsClicked
	{
		get
		{
			return _isClicked;
		}
	}
	
	#region System
	
	void Start() {
		RetryMessageButton RetryMessageButton = RetryMessageButton.Instance;
		_clickSound = this.GetComponent<UIPlayManagedSound>();
		_isClicked = false;
	}
	
	/// <summary>
	/// Ignored while any game menu is shown.
	/// </summary>
	void OnClick() {
		// If no menus by the game menu are displayed...
		if (!GameMenu.Instance.AnyMenuDisplayed) {
			// Play the click feedback.
			_clickSound.Play();
			
			// Mark the button as clicked.
			_isClicked = true;
			// IsClicked stays true for 0.2 s, then resets.
			this.StartCoroutine(ResetClickedStatus());
			
			// Disable game menu buttons and notify the level script.
			GameMenu.Instance.ToggleMenuButtons(false);
			// LevelScript.Instance must have a handler named ReplayButtonClicked, because
			// SendMessage resolves the method by name at runtime.
			LevelScript.Instance.SendMessage("ReplayButtonClicked");
		}
	}
	
	private IEnumerator ResetClickedStatus() {
		yield return new WaitForSeconds(0.2f);
		_isClicked = false;
	}
	
	#endregion
}
