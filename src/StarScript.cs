/*
 * Shows a star icon that is full when the shared StarRating is at least this star's Rating.
 * Clicking sets the shared rating to that Rating. For example, with a rating of 3, the stars rated
 * 1 to 3 show as full.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {
	public float Rating;
	public float OverallRating;
	private bool Updated = false;
	private GameObject EmailSender;
	// Update is called once per frame
	public void Update () {


		if (Updated == false) {
			EmailSender = GameObject.Find ("SubmitButton");
			Updated = true;
		
		
		}
		OverallRating = EmailSender.GetComponent<SendEmailScript> ().StarRating;
		if(OverallRating >= Rating)
		{
			UISprite Score = gameObject.GetComponent<UISprite> ();
			Score.spriteName = "star_full";
		}
		else
		{
			UISprite Score = gameObject.GetComponent<UISprite> ();
			Score.spriteName = "star_empty";
		}
	}


	public void OnClick () {
		StartCoroutine (EmailSender.GetComponent<SendEmailScript> ().SetStarRating (Rating));
	}
}
