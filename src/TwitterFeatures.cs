/*
 * Hides the jewel once "TwitterFollow" holds 1 in PlayerPrefs, absent counting as 0. Each tap
 * opens URL, but only the first stores the flag and spawns a reward popup under Parent.
 * DebugResetKey deletes the flag at Start.
 */
using UnityEngine;

public class TwitterFeatures : MonoBehaviour
{
    public GameObject Jewel;
    public bool DebugResetKey;

    public GameObject Parent;
    public GameObject JewelPopup;

    public string URL;

    void Start()
    {
        if (DebugResetKey)
        {
            PlayerPrefs.DeleteKey("TwitterFollow");
        }

        if (PlayerPrefs.GetInt("TwitterFollow") == 1)
        {
            Jewel.SetActive(false);
        }
    }

    public void OnTouch()
    {
        Application.OpenURL(URL);
        Jewel.SetActive(false);
        if (PlayerPrefs.GetInt("TwitterFollow") != 1)
        {
            PlayerPrefs.SetInt("TwitterFollow", 1);
            RewardPlayer();
        }
    }

    private void RewardPlayer()
    {
        // Local position and scale are reset after reparenting, which keeps the world transform.
        var jewelPopupObject = Instantiate(JewelPopup, Vector3.zero, Quaternion.identity) as GameObject;
        jewelPopupObject.transform.parent = Parent.transform;
        jewelPopupObject.transform.localPosition = Vector3.zero;
        jewelPopupObject.transform.localScale = Vector3.one;
        jewelPopupObject.GetComponent<UIPanel>().alpha = 1f;
    }
}
