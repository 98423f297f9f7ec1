/*
 * Holds one language's version of a speech bubble and reveals its text. It starts hidden. The
 * owner starts StartChain for a fade followed by typed text, or StartInstant for the full text at
 * once. Both paths take the label's current text as the string to show, blank the label, enable
 * the panel, and fade it in. When the text is done they mark the owner Finished and tell its
 * collection.
 */
using UnityEngine;
using System.Collections;

public class LanguageSpeechSubBubbleEvent : MonoBehaviour
{
	public UILabel TextLabel;
	
	public bool finishInstantly = false;
	
	private LanguageSpeechBubbleEvent owner;

    public string LanguageID;

	void Start() {
		UIPanel panel = GetComponent<UIPanel>();
		
		if ( panel ) {
			// Hides the panel until a chain enables it and tweens its alpha up.
			panel.enabled = false;
			panel.alpha = 0;
		}
	}
	
	public IEnumerator StartChain( LanguageSpeechBubbleEvent owner ) {
		// Wait for table localization
		yield return new WaitForEndOfFrame();
		
		this.owner = owner;
		
		string displayString = TextLabel.text;
		TextLabel.text = string.Empty;
		
		// Fade in table before
		gameObject.GetComponent<UIPanel>().enabled = true;
		TweenAlpha.Begin(gameObject, 0.2f, 1);
		// Waits out the 0.2 second fade before typing starts.
		yield return new WaitForSeconds( 0.2f );

        StartCoroutine( StartDisplayText( displayString ) );
		yield return null;
	}
	
	public IEnumerator StartInstant( LanguageSpeechBubbleEvent owner ) {
		// Wait for table localization
		yield return new WaitForEndOfFrame();
		
		this.owner = owner;
		
		string displayString = TextLabel.text;
		TextLabel.text = string.Empty;
		
		// Fade in table before
		gameObject.GetComponent<UIPanel>().enabled = true;
		TweenAlpha.Begin(gameObject, 0.2f, 1);
		
		// Does not wait for the fade, so the full text appears while the panel is still fading in.
		DisplayTextInstant( displayString );
	}
	
	private void DisplayTextInstant( string text ) {
		// Clears any earlier request to finish instantly, so it cannot carry over into this
		// display.
		finishInstantly = false;
		
		TextLabel.text = text;

		owner.Finished = true;
		if ( owner.PartOfCollection ) {
			owner.Collection.CheckRemove();
		}
	}
	
	private IEnumerator StartDisplayText( string text ) {
		finishInstantly = false;
		
		// EMPTY
		TextLabel.text = text.Substring(0,0);
		
		// Runs one step past the last character so the sound check also runs at the end.
		// Substring(0, i) shows the text before index i: for "Hi" the label reads "", then "H",
		// and the closing assignment shows "Hi".
		for( int i=0; i<=text.Length; i++ ) {
			// Instant finish
			if ( finishInstantly ) {
				break;
			}

			// Cheat finish
			if ( LevelScript.TriggerCheating ) {
				break;
			}
			
			// Plays the typing sound at indexes 0, 3, 6 and so on, including at spaces, because
			// this check comes before the space skip.
			if ( i % 3 == 0 ) {
				SoundManager.Instance.GetManager("TEXT").PlayClip( "text_loop", 0.25f );
			}
			
			if ( i >= text.Length ) {
				break;
			}
			
			if ( text[i] == ' ' ) {
				// Spaces skip the label update and the 0.03 second wait, so they cost no time.
				continue;
			}
			
			// A bracketed tag is shown whole at once so markup is never cut in half; text with '['
			// but no ']' is shown up to its end.
			if ( text[i] == '[' ) {
				while( i < text.Length ) {
					if ( text[i] == ']' ) {
						i++;
						TextLabel.text = text.Substring( 0, i );
						break;
					}
					i++;
				}
			}
			
			TextLabel.text = text.Substring( 0, i );
			yield return new WaitForSeconds( 0.03f );
		}
			
		// Sets the full text whether the loop ended normally, by an instant-finish request, or by
		// cheating.
		TextLabel.text = text;

		owner.Finished = true;
		if ( owner.PartOfCollection ) {
			owner.Collection.CheckRemove();
		}
	}

    public void SetLanguage( LocalizationLanguageData.LocalizationLanguage language ) {
        LanguageID = language.ID;
        gameObject.name = "Comic Bubble (" + language.LanguageName + ")";
    }

    [ContextMenu("Set PT")]
    void SetPortuguese()
    {
        SetLanguage(LocalizationData.LocalizationLanguages.GetLanguage("PT"));
    }
}
