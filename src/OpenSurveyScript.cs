using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Opens the survey page in the browser as soon as this object starts.
/// </summary>
public class OpenSurveyScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		Application.OpenURL("https://system.enalyzer.com/root/surveymanagement/survey/preview/?mode=0&projectID={PROJECT_ID}");
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public IEnumerator OpenSurvey () 
	{
		Debug.Log ("Something Happened");
		yield return null;
	}
}
