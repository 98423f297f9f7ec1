/*
 * Season-pass book on the chapter menu. Clicking it in the editor marks the season pass purchased,
 * unlocks every chapter and plays the unlock animation and particles. Two seconds later, each
 * ChapterBook not yet unlocked gets its own Unlock call after a random delay under 0.2 seconds. In
 * the editor, holding Right Shift greys the book and shows the loading label.
 */
using System;
using System.Linq;
using UnityEngine;

public class SeasonPassBook : MonoBehaviour
{
	public Animation Animation = null;
	public Renderer SeasonPassRenderer;
	
	public UILabel LoadingLabel;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Application.isEditor == false)
			return;
		
		
		if(Input.GetKey(KeyCode.RightShift))
		{
			// sharedMaterial changes the material asset itself, so every renderer using it turns
			// grey as well.
			SeasonPassRenderer.sharedMaterial.color = Color.grey;
			LoadingLabel.enabled = true;
		}
		else
		{
			SeasonPassRenderer.sharedMaterial.color = Color.white;
			LoadingLabel.enabled = false;
		}
	}
	
	void OnEnable()
	{
	}

	void OnMouseUpAsButton()
	{
		Debug.Log("Clicked season pass");
		
		bool canPurchase = true;


		Debug.Log("Can buy: " + canPurchase);
		if(canPurchase == false)
			return;

		Debug.Log("1");

		// return early if the hover is over any buttons or if an object was selected
		Debug.Log(UICamera.hoveredObject + " " + UICamera.selectedObject);
		// Ignores a click made while an NGUI widget is hovered or selected.
		if (UICamera.hoveredObject != null || UICamera.selectedObject != null) 
		{
			return;
		}

		Debug.Log("2");

		// Once chapter four is in the mask the book counts as opened. ALL includes it, so Unlock
		// runs its effects once per save.
		if(LAHelpers.Contains<ChapterSelectionMenuHandler.Chapters>(ChapterSelectionMenuHandler.Instance.UnlockedChapters, ChapterSelectionMenuHandler.Chapters.FOUR) )
		{
			return;
		}

		Debug.Log("3");

		// Outside the editor, the click ends here.
		if(Application.isEditor)
		{
			Unlock();
		}
	}

	public void Unlock()
	{
		// Only do this once
		if(LAHelpers.Contains<ChapterSelectionMenuHandler.Chapters>(ChapterSelectionMenuHandler.Instance.UnlockedChapters, ChapterSelectionMenuHandler.Chapters.FOUR) )
		{
			return;
		}
		
		P31Prefs.setBool("HasPurchasedSeasonPass", true);
		Animation.Play("Unlock");
		Animation.PlayQueued("Lock Falls Off");
		ChapterSelectionMenuHandler.Instance.UnlockChapter(ChapterSelectionMenuHandler.Chapters.ALL);
		
		ParticleSystem[] particleSystems = this.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in particleSystems)
		{
			ps.Play();
		}
		
		LAHelpers.ExecuteIn(2.0f, () => 
		                    {
			ChapterBook[] books = FindObjectsOfType<ChapterBook>();
			foreach(ChapterBook book in books)
			{
				Debug.Log("unlocking " + book);
				this.UnlockChapterBook(book);
			}
		}, this);	
		
		P31Prefs.synchronize();
	}

	void UnlockChapterBook(ChapterBook b)
	{
		if(b.Unlocked == false)
		{
			LAHelpers.ExecuteIn(UnityEngine.Random.value * 0.2f, () => 
			                    {
				b.Unlock(false);
			}, this);
		}
	}
}
