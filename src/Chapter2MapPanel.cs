/*
 * Map panel for the first chapter-two scene. Clicks on the market, square and town hall colliders
 * go to LevelScript_Chapter2_Scene1, which records the visit and calls UpdateState on every panel.
 * UpdateState and Update both read the level script's three flags, disable the collider of each
 * visited place and count the visits. The river opens only once that count reaches 3. Each frame,
 * Update also pushes the flags into the four overlays so they fade.
 */
using UnityEngine;

public class Chapter2MapPanel : MonoBehaviour
{
	public bool IsVisualOnly;

	public BoxCollider Square;
	public BoxCollider Market;
	public BoxCollider River;
	public BoxCollider Townhall;
	
	public void DoMarketUsed()
	{
		// Clicks are ignored while any game menu is open, and a visual-only panel never forwards
		// them.
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
			return;
		
		if(IsVisualOnly)
			return;
		
		LevelScript.GetScript<LevelScript_Chapter2_Scene1>().DoMarketUsed();
	}
	
	public void DoSquareUsed()
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
			return;
		
		if(IsVisualOnly)
			return;
		
		LevelScript.GetScript<LevelScript_Chapter2_Scene1>().DoSquareUsed();
	}
	
	public void DoTownHallUsed()
	{
		if(InstancedMonoBehaviour<GameMenu>.Instance && InstancedMonoBehaviour<GameMenu>.Instance.AnyMenuDisplayed)
			return;
		
		if(IsVisualOnly)
			return;
		
		LevelScript.GetScript<LevelScript_Chapter2_Scene1>().DoTownHallUsed();
	}
	
	public void UpdateState()
	{
		if(IsVisualOnly)
		{
			Square.enabled  = Market.enabled = Townhall.enabled = River.enabled = false;
		}

		var chapter = LevelScript.GetScript<LevelScript_Chapter2_Scene1>();

		var count = 0;
		if(chapter.MarketUsed)
		{
			count ++;
			Market.enabled = false;
		}

		if(chapter.TownHallUsed)
		{
			count ++;
			Townhall.enabled = false;
		}

		if(chapter.SquareUsed)
		{
			count ++;
			Square.enabled  = false;
		}

		// Example: with the market and square visited the count is 2, so the river stays off;
		// visiting the town hall makes it 3.
		River.enabled = count >= 3;
	}
	public Chapter2MapPanelOverlay MarketOverlay;
	public Chapter2MapPanelOverlay SquareOverlay;
	public Chapter2MapPanelOverlay HallOverlay;
	public Chapter2MapPanelOverlay RiverOverlay;
	void Update()
	{
		var chapter = LevelScript.GetScript<LevelScript_Chapter2_Scene1>();
		
		MarketOverlay.IsUsed = chapter.MarketUsed;
		MarketOverlay.IsAvailable = true;
		
		SquareOverlay.IsUsed = chapter.SquareUsed;
		SquareOverlay.IsAvailable = true;
		
		HallOverlay.IsUsed = chapter.TownHallUsed;
		HallOverlay.IsAvailable = true;
		
		var count = 0;
		if(chapter.MarketUsed)
		{
			count ++;
			Market.enabled = false;
		}
		
		if(chapter.TownHallUsed)
		{
			count ++;
			Townhall.enabled = false;
		}
		
		if(chapter.SquareUsed)
		{
			count ++;
			Square.enabled  = false;
		}
		
		RiverOverlay.IsAvailable = count >= 3;
		RiverOverlay.IsUsed = false;
	}
}
