/*
 * Writes fixed integer and string values into SessionManager on start and again from a Save
 * button, and offers a button that loads scene A.
 */
using UnityEngine;

public class SessionManagerTest_B : MonoBehaviour {

    private int number = 10;
    private string text = "This test is from scene B";
	void Start () {
        // Uses the "number" and "text" keys that SessionManagerTest_A reads on its start.
        SessionManager.Instance.SaveInteger("number", number);
        SessionManager.Instance.SaveString("text", text);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        //Go to Scene A
        if (GUI.Button(new Rect(200, 200, Screen.width * 0.3f, Screen.height * 0.3f), "Go to Scene A"))
        {
            Application.LoadLevel("SessionManagerTestSceneA");
        }

        //Save data
        if (GUI.Button(new Rect(200, 200 + Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.3f), "Save Data"))
        {
            SessionManager.Instance.SaveInteger("number", number);
            SessionManager.Instance.SaveString("text", text);
        }
    }
}
