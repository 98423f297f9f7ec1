/*
 * Shows a comic speech bubble in the current language, chosen from child sub-bubbles. OnEnable
 * gathers and hides the children. Execute shows the chosen bubble and starts its typing or instant
 * coroutine. That coroutine marks this event Finished when the text is complete. A second Execute
 * while typing asks the bubble to finish at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageSpeechBubbleEvent : ComicPanelEvent
{
	
	public LanguageSpeechSubBubbleEvent BubbleEnglish;
	public LanguageSpeechSubBubbleEvent BubbleGerman;
	public LanguageSpeechSubBubbleEvent BubbleSpanish;
	public LanguageSpeechSubBubbleEvent BubbleItalian;
	public LanguageSpeechSubBubbleEvent BubbleFrench;
	public LanguageSpeechSubBubbleEvent BubblePortuguese;
	public LanguageSpeechSubBubbleEvent BubbleChinese;
	public LanguageSpeechSubBubbleEvent BubbleJapanese;
    public List<LanguageSpeechSubBubbleEvent> Bubbles;
	public bool AppearInstant = false;
	
	/// <summary>
	/// Looks up the current language on each access. A child whose LanguageID matches wins.
	/// Otherwise the per-language fields are used by language code, and any unknown code falls back
	/// to the English field, which may be null.
	/// </summary>
	private LanguageSpeechSubBubbleEvent ActiveBubble {
		get {
            foreach (var b in Bubbles)
            {
                if (b.LanguageID == LocalizationData.SafeGetLanguage)
                    return b;
            }

			switch (LocalizationData.SafeGetLanguage) {
			case "ENG":
				return BubbleEnglish;
 			case "GER":
				return BubbleGerman;
 			case "SPA":
				return BubbleSpanish;
 			case "ITA":
				return BubbleItalian;
			case "FR":
				return BubbleFrench;
			case "PT":
				return BubblePortuguese;
			case "CH":
				return BubbleChinese;
			case "JP":
				return BubbleJapanese;
			default :
                return BubbleEnglish;
			}
		}
	}
    void OnEnable()
    {
        // The list is rebuilt each time the object is enabled, from direct children that carry a
        // sub-bubble. Each one is hidden, so only the bubble Execute activates becomes visible.
        Bubbles.Clear();
        foreach (Transform t in transform)
        {
            var b = t.GetComponent<LanguageSpeechSubBubbleEvent>();
            if (b)
            {
                Bubbles.Add(b);
                b.gameObject.SetActive(false);
            }
        }
    }

	private void DisableCorrect( LanguageSpeechSubBubbleEvent b ) {
		if ( b ) {
			// Hides the given bubble unless this event has started and that bubble is the one in
			// use, which leaves the visible bubble alone.
			if ( !Started || ActiveBubble != b ) {			
				b.gameObject.SetActive( false );
			}
		}
	}
	
	public override void Execute() {
		// A missing bubble finishes the event at once so the comic is not stuck waiting on text
		// that will never appear.
		if ( ActiveBubble == null ) {
			Debug.Log( "Missing speechbubble for language: " + LocalizationData.SafeGetLanguage, this.gameObject );
			Finish();
			return;
		}
		
		if( Finished ) {
			return;
		}
		
		if( !Started ) {
			Started = true;
			ActiveBubble.gameObject.SetActive( true );
			if ( AppearInstant ) {
				StartCoroutine( ActiveBubble.StartInstant( this ) );
			} else {
				StartCoroutine( ActiveBubble.StartChain( this ) );
			}
		} else {
			// Instant finish
			ActiveBubble.finishInstantly = true;
		}
    }
	
	/// <summary>
	/// Follows the same steps as Execute, except that it always uses the typed chain and ignores
	/// AppearInstant.
	/// </summary>
	public void FindMissingPanelsBy() {
		if ( ActiveBubble == null ) {
			Debug.Log( "Missing speechbubble for language: " + LocalizationData.SafeGetLanguage );
			Finish();
			return;
		}
		
		if( Finished ) {
			return;
		}
		
		if( !Started ) {
			Started = true;
			ActiveBubble.gameObject.SetActive( true );
			StartCoroutine( ActiveBubble.StartChain( this ) );
		} else {
			// Instant finish
			ActiveBubble.finishInstantly = true;
		}
    }

	[ContextMenu( "Update to new language menu" )]
	private void UpdateToNewLanguageSystem() {
		var lang = Resources.Load<LocalizationLanguageData>( "LocalizationLanguageData" );
		if ( BubbleEnglish ) {
			BubbleEnglish.SetLanguage( lang.GetLanguage( "ENG" ) );
		}
		if ( BubbleFrench ) {
			BubbleFrench.SetLanguage( lang.GetLanguage( "FR" ) );
		}
		if ( BubbleGerman ) {
			BubbleGerman.SetLanguage( lang.GetLanguage( "GER" ) );
		}
		if ( BubbleItalian ) {
			BubbleItalian.SetLanguage( lang.GetLanguage( "ITA" ) );
		}
		if ( BubbleSpanish ) {
			BubbleSpanish.SetLanguage( lang.GetLanguage( "SPA" ) );
		}
		if ( BubbleChinese ) {
			BubbleChinese.SetLanguage( lang.GetLanguage( "CH" ) );
		}
		if ( BubbleJapanese ) {
			BubbleJapanese.SetLanguage( lang.GetLanguage( "JP" ) );
		}
		if ( BubblePortuguese ) {
			BubblePortuguese.SetLanguage( lang.GetLanguage( "PT" ) );
		}
	}
}
