/*
 * Drives one clickable chapter book on the chapter-selection screen. Awake reads the chapter's
 * saved stage from P31Prefs to show the completed label and pick a glow. After one second it
 * either unlocks the book instantly, if the chapter was bought, or leaves Update polling for a
 * purchase. OnMouseUp runs a chain of gates before unlocking the book and loading its scene: store
 * or dialogs open, release, direct-start mode, completion, purchase, completed future chapters and
 * required previous chapters. The hover colour is set by mouse events, applied in Update and
 * cleared in LateUpdate, and the static glow flag is shared by every book.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChapterBook : MonoBehaviour
{
	public Animation Animation;

	public bool Unlocked;

	public ChapterSelectionMenuHandler.Chapters Chapter;

	public AudioClip SoundToPlay;
	public Renderer Renderer;
	public Color OverColor = Color.yellow;
	public Color BaseColor = Color.white;
	
	public GameObject CoverRenderer;
	public GameObject LockRenderer;

	public UILabel CompletedLabel;

	public bool HasBeenReleased;

	public Int32 CompletedAtStage;

	/// <summary>
	/// Saved stage read once in Awake; OnMouseUp and IsComplete read the prefs again instead of
	/// using this copy.
	/// </summary>
	private Int32 compStage;

	public List<ChapterBook> RequiresCompleted;

	public List<ChapterBook> FutureChapters;

	public GameObject ChapterGlow;
	public GameObject ChapterGlowChapter1;

	private bool _glowChapter1 = false;
	private bool _isUnlocked = false;

	/// <summary>
	/// Shared by all books: every Awake and EnableNextChapterGlow set it, and any accepted click on
	/// any book clears it, which ends every running glow loop.
	/// </summary>
	private static bool _glowNextChapter = false;

	void Awake()
	{
		// The key joins the enum name, so chapter ONE reads "STAGE_ONE".
		compStage = P31Prefs.getInt ("STAGE_" + Chapter);

		if(CompletedLabel != null) {
			CompletedLabel.gameObject.SetActive(compStage == CompletedAtStage);
		}

		_shouldCheckUnlock = false;
		_isUnlocked = false;

		_glowNextChapter = true;

		// Waits one second before asking about the purchase. A bought chapter unlocks with no
		// animation; otherwise Update keeps polling and plays the animated unlock once the
		// purchase appears.
		LAHelpers.ExecuteIn (1f, () => {
			if(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(Chapter)) {
				Unlock(true);
			} else {
				_shouldCheckUnlock = true;
			}
		});	

		// A completed book whose first future chapter is unfinished gets the next-chapter glow.
		// Chapter one glows instead when its saved stage is 0. In both cases alpha is zeroed so
		// the pulse starts from invisible.
		if(ChapterGlow != null && IsComplete && FutureChapters.Count > 0
		   && !FutureChapters[0].IsComplete) {	
			ChapterGlow.GetComponent<MeshRenderer>().materials[0].color = new Color(ChapterGlow.GetComponent<MeshRenderer>().materials[0].color.r, ChapterGlow.GetComponent<MeshRenderer>().materials[0].color.g, ChapterGlow.GetComponent<MeshRenderer>().materials[0].color.b, 0);						
			ChapterGlow.SetActive(_glowNextChapter);
		} else if(ChapterGlowChapter1 != null && Chapter == ChapterSelectionMenuHandler.Chapters.ONE && compStage == 0) {
			ChapterGlowChapter1.GetComponent<MeshRenderer>().materials[0].color = new Color(ChapterGlowChapter1.GetComponent<MeshRenderer>().materials[0].color.r, ChapterGlowChapter1.GetComponent<MeshRenderer>().materials[0].color.g, ChapterGlowChapter1.GetComponent<MeshRenderer>().materials[0].color.b, 0);						
			_glowChapter1 = true;
			ChapterGlowChapter1.SetActive(_glowChapter1);			
		}

		UpdateVisuals();
	}

	public static void EnableNextChapterGlow() {
		_glowNextChapter = true;
	}

	private Color CreateNewColor(Color prevColor, float newAlpha) {
		return new Color(prevColor.r, prevColor.g, prevColor.b, newAlpha);
	}

	/// <summary>
	/// Alpha starts at 0, so the fall loop is skipped at first and the rise takes about 2.2 s (0.55
	/// at 0.25 per second). After that each fall from 0.55 to 0.3 and each rise back takes 1 s.
	/// </summary>
	private IEnumerator GlowNextChapter(GameObject chapterGLow) {		
		if(chapterGLow == null) {
			 yield break;
		}
		Renderer chapterGlowRenderer = chapterGLow.GetComponent <Renderer>();
		Single alpha = 0;

		chapterGlowRenderer.material.SetColor("_Color", CreateNewColor(chapterGlowRenderer.material.color, alpha));
		Debug.Log("In GlowNextChapter, _glowNextChapter : " + _glowNextChapter);

		Single minAlpha = 0.3f;
		Single maxAlpha = 0.55f;

		yield return null;

		// The shared flag is only checked again after a full fall and rise, so a cleared flag ends
		// the pulse at the next cycle boundary.
		while (_glowNextChapter) {
			while (alpha > minAlpha) {
				alpha = Mathf.Max(alpha - Time.deltaTime / 4, minAlpha);
				chapterGlowRenderer.material.SetColor("_Color", CreateNewColor(chapterGlowRenderer.material.color, alpha));
				yield return new WaitForEndOfFrame();
			}

			while (alpha < maxAlpha) {
				alpha = Mathf.Min(alpha + Time.deltaTime / 4, maxAlpha);
				chapterGlowRenderer.material.SetColor("_Color", CreateNewColor(chapterGlowRenderer.material.color, alpha));
				yield return new WaitForEndOfFrame();
			}
		}		
	}

	private void UpdateVisuals() 
	{
		Debug.Log("_glowNextChapter : " + _glowNextChapter);
		// Delayed one second, the same delay as the purchase check in Awake.
		LAHelpers.ExecuteIn(1f, () => {			
			if(_glowNextChapter) {				                
				StartCoroutine(GlowNextChapter(ChapterGlow));
			}

			if(_glowChapter1) {
				StartCoroutine(GlowNextChapter(ChapterGlowChapter1));
			}
		});
	}

	public virtual void OnMouseUp() 
	{
		// Clicks are ignored while the store or either dialog is showing, and they return before
		// the hover flag is set.
		if(InstancedMonoBehaviour<StoreUIState>.Instance.IsStoreShowing 
		   || InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.CompletedClear.activeSelf
		   || InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.PreviousCompleteClear.activeSelf) {
			return;
		}

		_glowNextChapter = false;
		over = true;

		if(!HasBeenReleased) {
			Debug.LogWarning("Chapter not yet released");
			return;
		}

		// Direct-start mode skips every gate below and loads the chapter's start scene through the
		// transition scene.
		if(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.AlwaysStartSelectedChapter) {
			NGUITools.PlaySound(SoundToPlay, 0.25f);
			InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.Loading.SetActive(true);
			LoadNextLevel.LoadLevel(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.GetSceneStart(Chapter));
			return;
		}
		
		// A completed chapter opens the completed-clear dialog in its pre state instead of
		// loading. Books with no label skip this check.
		if(CompletedLabel != null) {
			Int32 compStage = P31Prefs.getInt ("STAGE_" + Chapter);
			Boolean isCompleteAtThisChapter = compStage == CompletedAtStage;
			
			if(isCompleteAtThisChapter) {
				InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.CompletedClear.SetActive(true);
				InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.CompletedClearPre.SetActive(true);
				InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.CompletedClearPost.SetActive(false);
				return;
			}
		}
		
		String scene = InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.GetScene(Chapter);
		
		// An empty scene name ends the click here, after the glow and hover changes above.
		if(scene != String.Empty) {
			if(!InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(Chapter)) {
				InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.BuyChapter(Chapter);
				return;
			} else {
				//check to see if the user has completed a future chapter, if so do not let them continue
				if(HasCompletedFutureChapters()) {
					InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.FutureChaptersCompleted.SetActive(true);
					return;
				} 

				// A null list skips the check, and an empty list passes it.
				if(RequiresCompleted != null) {
					Boolean hasCompletedPrevious = HasCompletedPrevious();
				
					if(!hasCompletedPrevious) {
						InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.PreviousCompleteClear.SetActive(true);
						Debug.Log("You need to complete the previous chapters");
						return;
					}	
				}

				// Plays the animated unlock on this book and records the unlock with the handler.
				if(!InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.IsChapterUnlocked(Chapter))
				{
					Unlock();
					InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.UnlockChapter(Chapter);
				}

			}

			NGUITools.PlaySound(SoundToPlay, 0.25f);
			ChapterSelectionMenuLevelScript levelScript = InstancedMonoBehaviour<LevelScript>.Instance as ChapterSelectionMenuLevelScript;

			// When this book's own flag is still false, showing the loading indicator and loading
			// the scene are delayed by 2.8 s and 3 s.
			if(_isUnlocked) {
				InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.Loading.SetActive(true);
				levelScript.LoadLevel(scene);
			} else {
				LAHelpers.ExecuteIn(2.8f, () => {
					InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.Loading.SetActive(true);
				});

				LAHelpers.ExecuteIn(3f, () => {
					levelScript.LoadLevel(scene);
				});
			}

		}
	}

	/// <summary>
	/// Returns false at the first incomplete required book, and true for an empty list.
	/// </summary>
	private Boolean HasCompletedPrevious() {
		foreach(ChapterBook prevChapter in RequiresCompleted) {
			if(!prevChapter.IsComplete) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Returns true at the first completed future book, and false for an empty list.
	/// </summary>
	private Boolean HasCompletedFutureChapters() {
		foreach(ChapterBook futureChapter in FutureChapters) {
			if(futureChapter.IsComplete) {
				Debug.Log("Future chapter " + futureChapter.Chapter + " has already been completed");

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reads the prefs on every call. An unreleased chapter is never complete, whatever its saved
	/// stage.
	/// </summary>
	public Boolean IsComplete {
		get {
			if(!HasBeenReleased) {
				return false;
			}

			Int32 compStage = P31Prefs.getInt ("STAGE_" + Chapter);
			Boolean isCompleteAtThisChapter = compStage == CompletedAtStage;
			
			return isCompleteAtThisChapter;
		}
	}

	void Update()  
	{
		// Highlight appears only in frames where OnMouseUp or OnMouseDrag set the flag, because
		// LateUpdate clears it after this runs.
		if(over) {
			Renderer.material.color = OverColor;
		} else  {
			Renderer.material.color = BaseColor;
		}

		// Polls the purchase every frame until it succeeds, then stops polling.
		if(_shouldCheckUnlock) {			
			if(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(Chapter)) {
				Unlock ();
				_shouldCheckUnlock = false;
			}
		}
	}

	private bool _shouldCheckUnlock;

	private bool over;

	void LateUpdate() 
	{
		over = false;
	}

	void OnMouseDrag() {
		over = true;
	}

	[ContextMenu("Unlock Test")]
	void UnlockTest() {
		Unlock();
	}

	/// <summary>
	/// Animated unlock, only if the chapter was bought.
	/// </summary>
	public void UnlockWithCheck() {
		if(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(Chapter)) {
			Unlock ();
		}
	}

	/// <summary>
	/// Plays the animation
	/// </summary>
	public void Unlock(Boolean instant = false)
	{
		Debug.Log("Unlocking " + Chapter + " " + instant + " state: " + Unlocked);

		// The guard checks the private flag, not the public Unlocked field, so setting Unlocked in
		// the inspector does not skip the unlock.
		if(_isUnlocked) {
			return;
		}


		// Animated path: the clip plays from its start, the cover and lock fade out after 2 s, and
		// every child particle system plays.
		if(!instant)
		{
			Debug.Log("Playing unlock anim");
			Animation.Play("Lock and  Cover Comes off.");
			Animation["Lock and  Cover Comes off."].normalizedTime = 0f;

			Unlocked = true;

			// Passing this ties the delayed fade to this component.
			LAHelpers.ExecuteIn(2f, () =>
			                    {
				CoverRenderer.FadeOut(speed : 1f / 1.25f, from : this);
			}, this);

			LAHelpers.ExecuteIn(2f, () =>
			                    {
				LockRenderer.FadeOut(1, speed: 1f / 1.25f, from : this);
			}, this);

			foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			{
				system.Play();
			}
		}
		else
		{
			// Instant path: the clip jumps to its end and stops so the final pose is applied. The
			// cover's material and the lock's second material are then set fully transparent.
			Animation.Play("Lock and  Cover Comes off.");
			Animation["Lock and  Cover Comes off."].normalizedTime = 1f;
			Animation.Stop();

			Unlocked = true;

			CoverRenderer.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			LockRenderer.GetComponent<Renderer>().materials[1].color = new Color(1, 1, 1, 0);
		}

		_isUnlocked = true;
	}

	/// <summary>
	/// Instant unlock for chapters the handler already lists as unlocked.
	/// </summary>
	public void UpdateInitialState() {
		if(InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.UnlockedChapters.Contains(Chapter)) {
			Unlock(true);					
		}
	}
}
