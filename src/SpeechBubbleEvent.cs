/*
 * Comic panel event that shows a speech bubble. Awake hides its UIPanel. The first Execute fades
 * the panel in over 0.2 s and then types the label text with a sound, and a later Execute asks the
 * typing to finish at once. When the text is complete it marks the event Finished and notifies its
 * collection. Two editor commands wrap the bubble in a LanguageSpeechBubbleEvent container with
 * per-language sub-events.
 */
using UnityEngine;
using System.Collections;

public class SpeechBubbleEvent : ComicPanelEvent
{
	public UILabel TextLabel;
	public bool finishInstantly = false;

	void Awake ()
	{
		//we do this in awake so we don't have to mess with the order in which scripts are executed
		UIPanel panel = GetComponent<UIPanel>();
		if(panel)
		{
			panel.enabled = false;
			panel.alpha = 0;
		}
	}
	
	public override void Execute ()
	{
		// A finished bubble ignores further taps.
		if(Finished) return;

		if(!Started)
		{
			Started = true;
			StartCoroutine(StartChain());
		}
		else
		{
			// A tap during typing makes the loop in StartDisplayText stop and show the full text.
			finishInstantly = true;
		}
	}

	IEnumerator StartChain ()
	{
		// Saved before clearing, because the label itself is the only store of the text.
		string actualText = TextLabel.text;
		TextLabel.text = string.Empty;
		gameObject.GetComponent<UIPanel>().enabled = true;
		TweenAlpha.Begin(gameObject,0.2f,1);
		yield return new WaitForSeconds(0.2f);

		StartCoroutine(StartDisplayText(actualText));

		yield return null;
	}

	IEnumerator StartDisplayText (string text)
	{
		// Clears any skip request made during the 0.2 s fade, so a tap made then does not skip the
		// typing.
		finishInstantly = false;
		TextLabel.text = text.Substring(0,0);
		
		// Substring(0,i) shows the characters before i. For example "Hi" shows "", then "H", and
		// then the bound i == Length breaks to the full text.
		for(int i = 0; i <= text.Length; i++)
		{
			//is the player cheating?
			if(LevelScript.TriggerCheating)
			{
				//then jump ahead
				break;
			}

			if(finishInstantly)
			{
				break;
			}
			
			// The sound plays on every third step, starting at i = 0. Spaces count toward this but
			// do not wait, so a space appears together with the next character.
			if(i%3 == 0)
			{
				SoundManager.Instance.GetManager("TEXT").PlayClip("text_loop",0.25f);
			}
			
			if(i < text.Length)
			{
				if(text[i] == ' ') continue;
				// Colour markup appears in one step. For example "[ff0000]Hi" at i = 0 jumps i to
				// 8 and shows "[ff0000]", and the next step shows "[ff0000]H".
				if(text[i] == '[') //need to go skip color coded text
				{
					// Text with '[' but no ']' is shown up to its end.
					while(i < text.Length)
					{
						if(text[i] == ']')
						{
							i ++;
							TextLabel.text = text.Substring(0,i);
							break;
						}
						i ++;
					}

				}
				TextLabel.text = text.Substring(0,i);
				yield return new WaitForSeconds(0.03f);
			}
			else
			{
				break;
			}
		}
		
		// Every exit (cheat, skip or end of text) leaves the full text shown.
		TextLabel.text = text;
		Finished = true;
		if(PartOfCollection)
		{
			Collection.CheckRemove();
		}
	}
	
	[ContextMenu("Convert To Translated Bubbles")]
	public void ConvertToTranslatedBubbles ()
	{
		// Creates a container at the same position, moves this object under it and copies the
		// event settings onto it. It then adds an English sub-event that reuses this label and
		// removes this component.
		GameObject parent = new GameObject("Translated: "+(gameObject.name));
		LanguageSpeechBubbleEvent container = parent.AddComponent<LanguageSpeechBubbleEvent>();
		parent.transform.parent = transform.parent;
		parent.transform.position = transform.position;
		transform.parent = parent.transform;

		container.PartOfCollection = this.PartOfCollection;
		container.ExecuteIndex = this.ExecuteIndex;
		container.ExecuteOnArrival = this.ExecuteOnArrival;
		container.ExecuteOnLeave = this.ExecuteOnLeave;
		container.Collection = this.Collection;
		container.DebugMessage = this.DebugMessage;

		LanguageSpeechSubBubbleEvent enEvent = gameObject.AddComponent<LanguageSpeechSubBubbleEvent>();
		enEvent.TextLabel = this.TextLabel;

		gameObject.name = "ENG: "+gameObject.name;

		container.BubbleEnglish = enEvent;

		DestroyImmediate(this);
	}
	
	[ContextMenu("Convert To Translated Bubbles And Create All Languages")]
	public void ConvertToTranslatedBubblesWithLang ()
	{
		GameObject parent = new GameObject("Translated: "+(gameObject.name));
		LanguageSpeechBubbleEvent container = parent.AddComponent<LanguageSpeechBubbleEvent>();
		parent.transform.parent = transform.parent;
		parent.transform.position = transform.position;
		transform.parent = parent.transform;
		
		container.PartOfCollection = this.PartOfCollection;
		container.ExecuteIndex = this.ExecuteIndex;
		container.ExecuteOnArrival = this.ExecuteOnArrival;
		container.ExecuteOnLeave = this.ExecuteOnLeave;
		container.Collection = this.Collection;
		container.DebugMessage = this.DebugMessage;
		
		LanguageSpeechSubBubbleEvent enEvent = gameObject.AddComponent<LanguageSpeechSubBubbleEvent>();
		enEvent.TextLabel = this.TextLabel;

		gameObject.name = "ENG: "+gameObject.name;
		
		container.BubbleEnglish = enEvent;

		//clone
		GameObject germanObject = (GameObject)Object.Instantiate(enEvent.gameObject,enEvent.transform.position,enEvent.transform.rotation);
		germanObject.name = "GER: "+gameObject.name;
		container.BubbleGerman = germanObject.GetComponent<LanguageSpeechSubBubbleEvent>();
		germanObject.transform.parent = transform.parent;
		
		GameObject spanishObject = (GameObject)Object.Instantiate(enEvent.gameObject,enEvent.transform.position,enEvent.transform.rotation);
		spanishObject.name = "SPA: "+gameObject.name;
		container.BubbleSpanish = spanishObject.GetComponent<LanguageSpeechSubBubbleEvent>();
		spanishObject.transform.parent = transform.parent;
		
		GameObject italianObject = (GameObject)Object.Instantiate(enEvent.gameObject,enEvent.transform.position,enEvent.transform.rotation);
		italianObject.name = "ITA: "+gameObject.name;
		container.BubbleItalian = italianObject.GetComponent<LanguageSpeechSubBubbleEvent>();
		italianObject.transform.parent = transform.parent;

		GameObject frenchObject = (GameObject)Object.Instantiate(enEvent.gameObject,enEvent.transform.position,enEvent.transform.rotation);
		frenchObject.name = "FR: "+gameObject.name;
		container.BubbleFrench = frenchObject.GetComponent<LanguageSpeechSubBubbleEvent>();
		frenchObject.transform.parent = transform.parent;
		
		// Removes only this component, and the method keeps running so it can strip the copies
		// from the clones below.
		DestroyImmediate(this);



		// The check searches the clone's children too, but only the component on the clone's root
		// is destroyed.
		if(frenchObject.GetComponentInChildren<SpeechBubbleEvent>())
		{
			DestroyImmediate(frenchObject.GetComponent<SpeechBubbleEvent>());
		}
		
		if(germanObject.GetComponentInChildren<SpeechBubbleEvent>())
		{
			DestroyImmediate(germanObject.GetComponent<SpeechBubbleEvent>());
		}
		
		if(spanishObject.GetComponentInChildren<SpeechBubbleEvent>())
		{
			DestroyImmediate(spanishObject.GetComponent<SpeechBubbleEvent>());
		}
		
		if(italianObject.GetComponentInChildren<SpeechBubbleEvent>())
		{
			DestroyImmediate(italianObject.GetComponent<SpeechBubbleEvent>());
		}


	}
}
