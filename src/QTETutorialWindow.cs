/*
 * Tutorial popup: ShowTutorial reveals it with the given text, and the Continue button hides it
 * and sets hasBeenClosed, which the quick-time demo loops poll to learn that the player dismissed
 * it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QTETutorialWindow : MonoBehaviour
{
	public Button ContinueButton;

	public Text TutorialTitle;

	public Text ButtonText;

	public Text TextLabel;

	public bool hasBeenClosed;

	public Image BackgroundPlane;

	public GameObject TextBox;

	public void ShowTutorial(string text)
	{
		base.gameObject.SetActive(true);
		this.ContinueButton.gameObject.SetActive(true);
		this.TutorialTitle.gameObject.SetActive(true);
		this.TextBox.SetActive(true);
		// A listener is added on each call; clicks after the first do nothing because of the
		// hasBeenClosed check.
		this.ContinueButton.onClick.AddListener(delegate
		{
			this.ContinueClicked();
		});
		this.TextLabel.text = text;
		this.BackgroundPlane.CrossFadeAlpha(1f, 0.1f, false);
	}

	public void ContinueClicked()
	{
		if (this.hasBeenClosed)
		{
			return;
		}
		this.BackgroundPlane.CrossFadeAlpha(0f, 0.1f, false);
		this.hasBeenClosed = true;
		this.ContinueButton.gameObject.SetActive(false);
		this.TutorialTitle.gameObject.SetActive(false);
		this.TextBox.SetActive(false);
	}
}
