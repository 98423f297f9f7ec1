/*
 * Turns an NGUI label into a check box that shows "(X )" when checked and "(-)" when not, and
 * writes the choice into the SendEmailScript on the object named "SubmitButton". With OnlyOne
 * false it is a plain toggle that writes Format or None into slot Number. With OnlyOne true it is
 * one option of a yes/no pair or of a five-way price group. There, a click can only check the box,
 * and Update unchecks it on a later frame when the shared ChoseYes or Price flags name another
 * option. OnClick uses the EmailSender reference that the first Update looks up.
 */
using UnityEngine;

public class CheckBoxScript : MonoBehaviour {
	public bool Checked;
	public string Format;
	public string None;
	public int Number;
	/// <summary>
	/// Makes sure GameObject.Find runs only once, in the first Update.
	/// </summary>
	private bool Updated = false;
	private GameObject EmailSender;
	public bool YesNo;
	public bool OnlyOne;

	public bool Yes;
	public bool No;
	public bool ChoseYes;

	public bool priceObject;
	/// <summary>
	/// Marks which of the five price options this box is. In both methods the lowest index that is
	/// true wins. PriceChosen holds this box's copy of the shared flag.
	/// </summary>
	public bool[] Price;
	public bool[] PriceChosen;


	// Update is called once per frame
	public void Update () {


		if (Updated==false) {
			EmailSender = GameObject.Find ("SubmitButton");
			Updated = true;
		}
		// Copied every frame, even for boxes that are not part of a yes/no pair.
		ChoseYes = EmailSender.GetComponent<SendEmailScript> ().ChoseYes;


		if (OnlyOne==true) {
			// Only the entry at this box's own index is refreshed. For example, Price {F,F,T,F,F}
			// copies the shared Price[2] into PriceChosen[2] and leaves the other entries stale.
			if(Price[0] == true)
			{
				PriceChosen [0] = EmailSender.GetComponent<SendEmailScript> ().Price[0];
			}
			else if(Price[1] == true)
			{
				PriceChosen [1] = EmailSender.GetComponent<SendEmailScript> ().Price[1];
			}
			else if(Price[2] == true)
			{
				PriceChosen [2] = EmailSender.GetComponent<SendEmailScript> ().Price[2];
			}
			else if(Price[3] == true)
			{
				PriceChosen [3] = EmailSender.GetComponent<SendEmailScript> ().Price[3];
			}
			else if(Price[4] == true)
			{
				PriceChosen [4] = EmailSender.GetComponent<SendEmailScript> ().Price[4];
			}
			if(YesNo == true)
			{
				// A box with neither Yes nor No set keeps its label as it is.
				if (Yes == true) {
					// A Yes box is checked exactly when the shared ChoseYes is true, and a No box
					// exactly when it is false. So clicking one box of the pair unchecks the other
					// on the next frame.
					if (ChoseYes == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					}
					else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
				else if (No == true) {
					if (ChoseYes == true) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					}
					else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
			}
			else
			{
				// Each price box mirrors its own shared flag. Since SelectFormatsPriceN clears the
				// other four flags, choosing one price unchecks the rest.
				if(Price[0] == true)
				{
					if (PriceChosen[0] == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					} else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
				else if (Price[1] == true)
				{
					if (PriceChosen[1] == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					} else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
				else if (Price[2] == true)
				{
					if (PriceChosen[2] == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					}
					else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
				else if (Price[3] == true)
				{
					if (PriceChosen[3] == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					} else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
				else if (Price[4] == true)
				{
					if (PriceChosen[4] == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(-)";
						Checked = false;
					}
					else {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
					}
				}
			}
		}
	}



	//Making the box an X and using SelectFormats
	public void OnClick () {
		// In both grouped modes, clicking a box that is already checked does nothing. Unchecking
		// only happens through Update.
		if (OnlyOne == true) {
			if(YesNo == true)
			{
				if(Yes == true)
				{
					if (Checked == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
						// The iterator comes from SendEmailScript but runs on this behaviour. Its
						// assignments come before its first yield, so they take effect during
						// StartCoroutine itself.
						StartCoroutine (	EmailSender.GetComponent<SendEmailScript> ().SelectFormatsYes (Format, Number));
					}
				}
				else
				{
					if (Checked == false) {
						UILabel Score = gameObject.GetComponent<UILabel> ();
						Score.text = "(X )";
						Checked = true;
						StartCoroutine (	EmailSender.GetComponent<SendEmailScript> ().SelectFormatsNo (Format, Number));
					}
				}
			}
			else
			{
			// Each index calls its own SelectFormatsPriceN, which sets that index in the shared
			// Price array and clears the other four.
			if(Price[0] == true)
			{
				if (Checked == false) {
					UILabel Score = gameObject.GetComponent<UILabel> ();
					Score.text = "(X )";
					Checked = true;
					StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormatsPrice0 (Format, Number));
				}
			}
			else if(Price[1] == true)
			{
				if (Checked == false) {
					UILabel Score = gameObject.GetComponent<UILabel> ();
					Score.text = "(X )";
					Checked = true;
					StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormatsPrice1 (Format, Number));
				}
			}
			else if(Price[2] == true)
			{
				if (Checked == false) {
					UILabel Score = gameObject.GetComponent<UILabel> ();
					Score.text = "(X )";
					Checked = true;
					StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormatsPrice2 (Format, Number));
				}
			}
			else if(Price[3] == true)
			{
				if (Checked == false) {
					UILabel Score = gameObject.GetComponent<UILabel> ();
					Score.text = "(X )";
					Checked = true;
					StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormatsPrice3 (Format, Number));
				}
			}
			else if(Price[4] == true)
			{
				if (Checked == false) {
					UILabel Score = gameObject.GetComponent<UILabel> ();
					Score.text = "(X )";
					Checked = true;
					StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormatsPrice4 (Format, Number));
				}
			}
			}
		} else {
			// Plain toggle: checking writes Format into slot Number, and unchecking overwrites
			// that slot with None.
			if (Checked == false) {
				UILabel Score = gameObject.GetComponent<UILabel> ();
				Score.text = "(X )";
				Checked = true;
				StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormats (Format, Number));
			} else {
				StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SelectFormats (None, Number));
				UILabel Score = gameObject.GetComponent<UILabel> ();
				Score.text = "(-)";
				Checked = false;
			}
		}
	}
}
