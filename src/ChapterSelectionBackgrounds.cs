/*
 * Cycles through the backgrounds one at a time. Start hides them all. Update starts one cycle
 * whenever none is running and cycling has not been stopped. Each cycle shows the current
 * background for 10 s, hides it and advances the index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChapterSelectionBackgrounds : MonoBehaviour {

	public List<GameObject> backgrounds;
	private Boolean stopCoroutine = false;
	private Int32 count = 0;
	private Int32 currentIndex = 0;
	private Boolean isRunning = true;

	void Start () {

		foreach(GameObject background in backgrounds)
		{
			background.SetActive(false);
		}

		count = backgrounds.Count;
		isRunning = false;
	}

	void Update () {
		if(!isRunning && !stopCoroutine){
				StartCoroutine(backgroundsLoop());
		}

	}

	/// <summary>
	/// Stops new cycles from starting; a cycle already running still finishes.
	/// </summary>
	public void setStopCoroutine(Boolean o)
	{
		this.stopCoroutine = o;
	}
	IEnumerator backgroundsLoop()
	{
		
		
		isRunning = true;

		backgrounds[currentIndex].SetActive(true);
		yield return new UnityEngine.WaitForSeconds(10.0f);
		backgrounds[currentIndex].SetActive(false);

		// The index wraps around, so with 3 backgrounds index 2 goes back to 0.
		currentIndex = (currentIndex + 1) % count;
		isRunning = false;
	}
}
