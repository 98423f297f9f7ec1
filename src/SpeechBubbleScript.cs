using System.Collections;
using UnityEngine;

/// <summary>
/// Speech bubble that types its label out one character at a time, plays a text sound every third
/// step, and reports to LevelScript once the full text is showing.
/// </summary>
public class SpeechBubbleScript : MonoBehaviour
{
    //Is this speech bubble being activated? 
    private bool Activated = false;

    //Are we ok to proceed? 
    private bool GoNext = false;

    //Are we currently waiting for input? 
    private bool WaitingForInput = false;

    [HideInInspector]
    //Have we started this speech buble?
    public bool Started = false;

    //The location where we are currently set to appear. 
    public ComicWaypoint CurrentWaypoint;

    //Where we want to be (and where we might need to be in the near future)
    public ComicWaypoint SpeechBubbleWaypoint;

    //The center panel. Needed to move the speech bubbles
    private GameObject InputHandler;
    private GameObject CamCam;

    //The text that will be shown. 
    public UILabel TextLabel;

    //Delay this long before doing anything. 
    //Needed as we might pop in before the camera has finished moving.
    public float InitialTextDelay;
    public float SpeedForSpeechBubbleFade = 0.15f;
    public float DelayPerCharacters = 0.03f;
    public float InitialDelay;

    public int TapIndex = 0;
    public bool IsFinished = false;

    //Should we move faster, instant, or scroll?
    private bool finishInstantly = false;
    public SpeechBubbleCollection Collection;
    public bool IsFirst = false;

    private void Start()
    {
        // Both lookups happen once here, so objects created after this Start are not picked up.
        InputHandler = GameObject.Find("Comic Input Handler"); // a bit of a squiky hack. Not the best...
        CamCam = GameObject.FindGameObjectWithTag("ComicCam");
        var panel = GetComponent<UIPanel>();
        if(panel)
        {
            // The panel stays hidden until ActivateSpeechBubble or DisplayText turns it on.
            panel.enabled = false;
        }
    }

    /// <summary>
    /// Order matters: clear the label before enabling the panel so the full text never flashes,
    /// then wait for the fade before typing starts.
    /// </summary>
    public IEnumerator ActivateSpeechBubble()
    {
        Started = true;
        if (InitialDelay > 0)
        {
            yield return new WaitForSeconds(InitialDelay);
        }
        //Disable the text until we're ready to go.
        var text = TextLabel.text;
        // The original text is captured first because the label itself is the only source of the
        // text to type.
        TextLabel.text = string.Empty;

        //Set our speech bubble to display
        gameObject.GetComponent<UIPanel>().enabled = true;

        //Wait for the speech bubble to fade in before we start showing text
        yield return new WaitForSeconds(SpeedForSpeechBubbleFade + InitialTextDelay);

        //Start display text. 
        StartCoroutine(displayText(text, this.DelayPerCharacters));

        yield return null;
    }

    public void Display()
    {
        // Passes the label's current text, which DisplayText clears before typing it back in.
        DisplayText(TextLabel.text, this.DelayPerCharacters);
    }

    public void DisplayText(string text, float delayPerCharacters)
    {
        TextLabel.text = string.Empty;
        gameObject.GetComponent<UIPanel>().enabled = true;
        //Start display text. 
        StartCoroutine(displayText(text, delayPerCharacters));
    }

    private IEnumerator displayText(string text, float delayPerCharacters)
    {
        finishInstantly = false;
        // Substring(0, 0) always yields an empty string, so the label starts blank.
        TextLabel.text = text.Substring(0, 0); //This line ensures that the Sprites for the Alt-Icons(btns and lights) are not loaded instantly but after the timemout (no more preloading)


        // The loop runs to text.Length inclusive so the last step can show the whole string before
        // exiting.
        for (int i = 0; i <= text.Length; i++) //Goes over all the letters in the text
        {
            //Go Next means we clicked
            if (GoNext)
            {
                //Lets jump to the end!
                i = text.Length;
            }

            //If we are finishing instantly, make sure to skip
            if (finishInstantly)
            {
                // Finish() exits at once; the full text is still set after the loop, so skipping
                // costs nothing but the typing.
                break;
            }

            // One sound per three characters, counting spaces; with a delay of 0.03 that is
            // roughly one clip every 0.09 seconds.
            if(i % 3 == 0)
            {
                SoundManager.Instance.GetManager("TEXT").PlayClip("text_loop");
            }

            // The next two checks prevent the speechbubble from starting with a blank line
            if (i >= text.Length)
            {
                // Once past the end, stop without another delay; the text is completed after the
                // loop.
                break;
            }

            if (text[i] == ' ')
            {
                // Spaces are skipped without a delay, so a space is never shown as a separate
                // step.
                continue;
            }

            // Click +Hold shows the target image. The image name is inbetween square brackets
            if (text[i] == '[')
            {
                // A bracketed name is revealed whole. If no ']' follows the '[', the text is shown
                // up to its end.
                while (i < text.Length) // iterate through the chars until the complete image name  has been iterated 
                {
                    if (text[i] == ']') //Once we have reached the closing "]", we add the parenthesis and display the text
                    {
                        i++;
                        TextLabel.text = text.Substring(0, i);   // Display what we have so far.
                        break; // Break only out of the while, not the For-Loop  (Write and it will become clear)
                    }
                    else
                    {
                        //Otherwise go to the next char.
                        i++;
                    }
                }
            }

            // After a bracket, i is one past ']', so the whole bracketed name is shown in one
            // step.
            TextLabel.text = text.Substring(0, i);   // Display what we have so far.

            yield return new WaitForSeconds(delayPerCharacters);
        } //End For Loop

        TextLabel.text = text;
        IsFinished = true;
        GoNext = false;
        WaitingForInput = true;
        // IsFinished and WaitingForInput are set before LevelScript is told, so the callback sees
        // the bubble as done.
        LevelScript.Instance.SpeechFinished(this);
    }

    public void Finish()
    {
        finishInstantly = true;
    }

    /// <summary>
    /// Starts typing and flags it to finish, so the coroutine ends on its first step with the full
    /// text.
    /// </summary>
    public void DisplayInstant()
    {
        Display();
        Finish();
    }
}
