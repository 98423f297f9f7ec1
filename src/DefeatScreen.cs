/*
 * Positions the defeat panel to suit the screen's aspect ratio. On Show it activates the panel and
 * fades in the retry, quest and store buttons one after another. Hide deactivates those three
 * buttons and sets their alpha back to zero, so the next reveal starts from transparent.
 */
using UnityEngine;
using System.Collections;

public class DefeatScreen : InstancedMonoBehaviour<DefeatScreen> {

    void Start()
    {
        DefeatScreen.Initialize();
        _16by9Position = new Vector3(446, 185, 0);
        _4by3Position = new Vector3(332, 35, 0);

        // A 4:3 screen (1.333) gives 0 and a 16:9 screen (1.777) gives 1. For example, 16:10 is
        // 1.6, so (1.6 - 1.333) / 0.444 ≈ 0.6 of the way to the wide position. Vector3.Lerp clamps
        // this value, so wider or narrower screens stay at the end positions.
        transform.localPosition = Vector3.Lerp(_4by3Position, _16by9Position, (((float)Screen.width / (float)Screen.height) - 1.333f) / 0.444f);
    }

    Vector3 _16by9Position;
    Vector3 _4by3Position;

    public void Show()
    {
        DefeatScreen.Instance.gameObject.SetActive(true);
        QuestButtonDefeat.Instance.SetupIcon();
        StartCoroutine(RevealCoroutine());
    }

    public void Hide()
    {
        RetryMessageButton.Instance.gameObject.SetActive(false);
        TweenAlpha.Begin(RetryMessageButton.Instance.gameObject, 0f, 0f);

        QuestButtonDefeat.Instance.gameObject.SetActive(false);
        TweenAlpha.Begin(QuestButtonDefeat.Instance.gameObject, 0f, 0f);

        StoreButtonDefeat.Instance.gameObject.SetActive(false);
        TweenAlpha.Begin(StoreButtonDefeat.Instance.gameObject, 0f, 0f);
    }

    IEnumerator RevealCoroutine()
    {
        yield return new WaitForSeconds(0.7f);
        RetryMessageButton.Instance.gameObject.SetActive(true);
        TweenAlpha.Begin(RetryMessageButton.Instance.gameObject, 0.7f, 1f);
        yield return new WaitForSeconds(0.3f);
        QuestButtonDefeat.Instance.gameObject.SetActive(true);
        TweenAlpha.Begin(QuestButtonDefeat.Instance.gameObject, 0.7f, 1f);
        yield return new WaitForSeconds(0.3f);
        StoreButtonDefeat.Instance.gameObject.SetActive(true);
        TweenAlpha.Begin(StoreButtonDefeat.Instance.gameObject, 0.7f, 1f);
        yield return null;
    }
}
