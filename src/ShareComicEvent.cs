/*
 * Shows a share button during the comic and shares a chapter image with a message when it is
 * clicked. Start appends a fixed promotional suffix to the message. Execute activates the button,
 * registers it with ComicInputHandler, and slides it in. ButtonClicked loads the share image from
 * Resources and passes it to ShareManager. FadeOutButton, which the close event starts, clears
 * that registration, slides the button back, and deactivates this event's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareComicEvent : ComicPanelEvent {
    public GameObject shareButton;
    private Texture2D shareImage;
    public int ChapterIndex = 1;
    public string SharePanelName;
    public string message;
    public string url;
    private float animTime = .3f;
    public int animDir = 1;
    public AnimationCurve buttonAnimationCurve;

    private void Start()
    {
        string hashtag = " #lapp #lightapprentice Play for free: http://play.example";
        // The suffix is added only when the message does not already contain it, so it is never
        // appended twice.
        if (!message.Contains(hashtag))
            message += " #lapp #lightapprentice Play for free: http://play.example";
    }

    public override void Execute() {
		Debug.Log("Yo");
        // Either branch marks the event Finished. Without a button it also stops blocking, so the
        // comic moves on with nothing shown.
        if (shareButton != null && !Finished) {
            shareButton.SetActive(true);

            if (ComicInputHandler.Instance != null)
                ComicInputHandler.Instance.shareButton = shareButton;

            StartCoroutine(FadeInButton());

            Finished = true;            
        } else {
            Finished = true;
            Blocks = false;
        }        
    }

    public void ButtonClicked() {
        UnityAnalyticsWrapper.CustomEvent("EventShare", new Dictionary<string, object>() {
            {"ShareClicked", true}
        });
        
        // With ChapterIndex 1 and SharePanelName "A", this loads "SharePanels/Chapter 1/A".
        string path = "SharePanels/" + "Chapter " + ChapterIndex + "/" + SharePanelName;
        shareImage = Resources.Load<Texture2D>( path );

		if (shareImage == null)
			Debug.LogError("Share panel not found: " + path);

        Debug.Log("Share Button CLICKED!");
        // Sharing is skipped when the texture is missing, after the error above has been logged.
        if (shareImage != null ) {
            Debug.Log("nice image, nerd!");
            ShareManager.Instance.ShareImageWithMessage(message, url, shareImage, string.Empty);
        } else {
            Debug.Log("the image was null ;_;7");
        }
    }

    public IEnumerator FadeInButton() {

        float timer = 0;
        Debug.Log("Fading in.... ");
        var rect = shareButton.GetComponent<RectTransform>();
        var fromPos = rect.localPosition;
        // Slides 150 units along x, leftward when animDir is 1 and rightward when it is -1, over
        // animTime (0.3 s) shaped by the curve.
        var toPos = fromPos - new Vector3(150, 0, 0) * animDir;
        
        // The loop stops at the last sampled frame, so the button can end slightly short of toPos;
        // FadeOutButton snaps to its target after its loop.
        while (timer <= animTime) {
            rect.localPosition = Vector3.Lerp(fromPos, toPos, buttonAnimationCurve.Evaluate(timer/animTime));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    public IEnumerator FadeOutButton() {

        if (ComicInputHandler.Instance != null)
            ComicInputHandler.Instance.shareButton = null;

        float timer = 0;
        var rect = shareButton.GetComponent<RectTransform>();
        var fromPos = rect.localPosition;
        var toPos = fromPos + new Vector3(150, 0, 0) * animDir;

        while (timer <= animTime) {
            rect.localPosition = Vector3.Lerp(fromPos, toPos, buttonAnimationCurve.Evaluate(timer / animTime));
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        rect.localPosition = toPos;
        // Deactivates this event's own object, not the button.
        gameObject.SetActive(false);
        yield return null;
    }
}
