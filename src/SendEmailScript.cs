/*
 * Holds the survey answers that check boxes and stars write into, and sends them through
 * FeedbackHandler when clicked. Every Select and Set coroutine does all its work before its single
 * yield, so the state changes as soon as the caller starts it. The Price variants keep exactly one
 * of the five flags true.
 */
using System.Collections;
using UnityEngine;

public class SendEmailScript : MonoBehaviour 
{
	public UILabel Comment;
	public UILabel TabletModels;
	public UILabel PhoneModels;
	public bool ChoseYes;
	public float StarRating;
	public bool[] Price;
	/// <summary>
	/// Needs at least 11 entries, because SendEmail reads indexes 6, 7, 8 and 10.
	/// </summary>
	public string[] SelectedFormats;
	public bool Tablets;

void OnClick () 
{
		SendEmail ();
}

	public void SendEmail () {
		// Slots 6 and 7 are joined with a comma, for example "A" and "B" become "A,B". StarRating
		// is sent as float text, for example 4 becomes "4".
		FeedbackHandler.SendFeedback (StarRating.ToString (), TabletModels.text, PhoneModels.text, SelectedFormats[6].ToString() + "," + SelectedFormats[7].ToString(), SelectedFormats[8].ToString (), SelectedFormats[10].ToString (), Comment.text);
		// Speed 1 plays the Submit clip forward from its start.
		GetComponent<Animation>()["Submit"].speed = 1;
		GetComponent<Animation>().Play("Submit");
	}

	public IEnumerator SetStarRating (float Rating) {
		StarRating = Rating;
		Debug.Log ("Rating is set to");
		Debug.Log (Rating);
		yield return null;
	}

	public IEnumerator SelectFormats (string format, int slot) {
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsYes (string format, int slot) {
		ChoseYes = true;
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsNo (string format, int slot) {
		ChoseYes = false;
		SelectedFormats [slot] = format;
		yield return null;
	}

	/// <summary>
	/// Writes index 0 as true and the other four as false before storing the format. Price must
	/// hold at least five entries.
	/// </summary>
	public IEnumerator SelectFormatsPrice0 (string format, int slot) {
		Price[0] = true;
		Price[1] = false;
		Price[2] = false;
		Price[3] = false;
		Price[4] = false;
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsPrice1 (string format, int slot) {
		Price[1] = true;
		Price[0] = false;
		Price[2] = false;
		Price[3] = false;
		Price[4] = false;
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsPrice2 (string format, int slot) {
		Price[2] = true;
		Price[0] = false;
		Price[1] = false;
		Price[3] = false;
		Price[4] = false;
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsPrice3 (string format, int slot) {
		Price[3] = true;
		Price[0] = false;
		Price[1] = false;
		Price[2] = false;
		Price[4] = false;
		SelectedFormats [slot] = format;
		yield return null;
	}

	public IEnumerator SelectFormatsPrice4 (string format, int slot) {
		Price[4] = true;
		Price[0] = false;
		Price[1] = false;
		Price[2] = false;
		Price[3] = false;
		SelectedFormats [slot] = format;
		yield return null;
	}
}
