/*
 * Every frame, mirrors the level script's choiceUsedList onto the panel, fading out and disabling
 * used choices, and once all are used it links waypoint to nextWaypoint. ChoiceA to ChoiceD
 * forward indices 0 to 3 unless a menu is open or the panel is visual only.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapPanelData : MonoBehaviour
{
	public bool IsVisualOnly;
	private bool allPicked;

	public List<BoxCollider> colliderList;

	public ComicWaypoint nextWaypoint;

	public List<MapPanelOverlay> overlayList;

	public ComicWaypoint waypoint;
	private LevelScript_Template2 levelScriptTemplate;

	void Start()
	{
		levelScriptTemplate = LevelScript.GetScript<LevelScript_Template2>();
	}

	public void ChoiceA()
	{
		DoChoiceUsed(0);
	}

	public void ChoiceB()
	{
		DoChoiceUsed(1);
	}

	public void ChoiceC()
	{
		DoChoiceUsed(2);
	}

	public void ChoiceD()
	{
		DoChoiceUsed(3);
	}

	public void DoChoiceUsed(int number)
	{
		if((InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed))
		{
			return;
		}

		if(IsVisualOnly)
		{
			return;
		}

		LevelScript.GetScript<LevelScript_Template2>().DoChoiceUsed(number);
	}

	/// <summary>
	/// Index i pairs a collider, an overlay and a choice flag, so overlayList and choiceUsedList
	/// need at least colliderList.Count entries. An empty colliderList leaves allPicked true and
	/// links the waypoints at once.
	/// </summary>
	void Update()
	{
		allPicked = true;

		for(int i = 0; i < colliderList.Count; i++)
		{
			overlayList[i].IsAvailable = !levelScriptTemplate.choiceUsedList[i];

			colliderList[i].enabled = !levelScriptTemplate.choiceUsedList[i];

			if(!levelScriptTemplate.choiceUsedList[i])
			{
				allPicked = false;
			}
		}

		if(allPicked)
		{
			waypoint.Next = nextWaypoint;
		}
	}
}
