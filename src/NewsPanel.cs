/*
 * When the first-load pref is true, slides a character portrait up 200 units and turns off scene
 * colliders until the panel closes. The dismiss button gets its listener only after 1.5 seconds,
 * so Close cannot run sooner. Close clears the flag and slides the portrait back down, then turns
 * the colliders on and destroys the panel. Later starts destroy it at once.
 */
using System.Collections;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One-time news panel. It shows while the first-load flag is true and blocks every collider until the
/// panel is dismissed.
/// </summary>
public class NewsPanel : MonoBehaviour
{
    [SerializeField]
    private bool _debug;

    [SerializeField]
    private Button _gotItButton;

    [SerializeField]
    private Image _charPortrait;

    [SerializeField]
    private AnimationCurve _charSpawnCurve;

    private bool _allowInput;
    
    // Use this for initialization
    void Start()
    {
		if (_debug)
        {
            // With _debug set, the first-load flag is forced on so the panel shows on every run.
            P31Prefs.setBool(StartScreenHandler.FIRST_LOAD_KEY, true);
        }
		
		if(!P31Prefs.getBool(StartScreenHandler.FIRST_LOAD_KEY))
        {
            // destroy self
            Destroy(gameObject);
        }
        else
        {
            _allowInput = false;

            MasterBlock(false);

            StartCoroutine(OpenInputDelay());

            StartCoroutine(ShowNews(.6f));
        }
    }

	void Close()
	{
        // Set first load to false
        P31Prefs.setBool(StartScreenHandler.FIRST_LOAD_KEY, false);

        StartCoroutine(HideNews(.6f));
	}

    IEnumerator ShowNews(float charDuration)
    {
        Transform charTransform = _charPortrait.rectTransform;
        Vector3 curPos = charTransform.localPosition;

        Vector3 endPos = curPos;
        endPos.y += 200;

        yield return new WaitForSeconds(.4f);

        // Lerp chara in
        float t = 0;
        while (t < 1f)
        {
            charTransform.localPosition = Vector3.Lerp(curPos, endPos, _charSpawnCurve.Evaluate(t));

            yield return null;

            // t grows by deltaTime divided by charDuration, so a 0.6 duration takes about 0.6
            // seconds. The curve sets the easing.
            t += (1f / charDuration) * Time.deltaTime;
        }

        // Snaps to the exact end position, since the last lerp step can stop short of it.
        charTransform.localPosition = endPos;

        yield return null;
    }


    IEnumerator HideNews(float charDuration)
    {
        Transform charTransform = _charPortrait.rectTransform;
        Vector3 curPos = charTransform.localPosition;

        Vector3 endPos = curPos;
        endPos.y -= 200;

        // Lerp chara out
        float t = 0;
        while (t < 1f)
        {
            charTransform.localPosition = Vector3.Lerp(curPos, endPos, _charSpawnCurve.Evaluate(t));

            yield return null;

            t += (1f / charDuration) * Time.deltaTime;
        }

        MasterBlock(true);

        Destroy(gameObject);

        yield return null;
    }

    IEnumerator OpenInputDelay()
    {
        yield return new WaitForSeconds(1.5f);

        _allowInput = true;

        // Add button listeners
        _gotItButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// The argument goes straight to enabled: false turns colliders off and true turns them on.
    /// FindObjectsOfType returns only colliders on active objects.
    /// </summary>
    void MasterBlock(bool shouldBlock)
    {
        Collider[] colliders = FindObjectsOfType<Collider>();
        foreach (Collider col in colliders)
        {
            col.enabled = shouldBlock;
        }
    }
}
