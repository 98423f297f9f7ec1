/*
 * On start, reads an integer and a string from SessionManager, using the inspector values as
 * fallbacks, and offers a button that loads scene B.
 */
using UnityEngine;

public class SessionManagerTest_A : MonoBehaviour {

	public int number;
	public string text = "Normal Text";
	void Start () {
        // The current field value is passed as the default returned when nothing is stored.
        number = SessionManager.Instance.GetInteger("number", number);
        text = SessionManager.Instance.GetString("text", text);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(200, 200, Screen.width * 0.3f, Screen.height * 0.3f), "Go to Scene B"))
        {
            Application.LoadLevel("SessionManagerTestSceneB");
        }
    }
}
