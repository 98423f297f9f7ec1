/*
 * A trigger action that starts the walk-out animation on CartGuy, shows the pike and both maracas,
 * then polls once per frame in a coroutine. Once the walk-out passes a time threshold it swaps the
 * animated pike for the static one, and when the animation stops or PikeGameParent is deactivated
 * it hides CartGuy.
 */
using UnityEngine;
using System.Collections;

public class Chapter4_night_MoveCartGuy : GenericTriggerAction 
{
	public GameObject CartGuy;
	private Animation _cartGuyAnimation;
	public GameObject WalkToPoint;
	
	public GameObject Maraca1;
	public GameObject Maraca2;
	public GameObject Pike;
	public GameObject StaticPike;
	public GameObject PikeGameParent;

	public override void DoAction(TriggerBase b) 
	{
		_cartGuyAnimation = CartGuy.GetComponent<Animation>();
		_cartGuyAnimation.Play("Cartguy walking out");
		Pike.SetActive(true);
		Maraca1.SetActive(true);
		Maraca2.SetActive(true);
		StartCoroutine(MoveCartGuy());
	}
	
	IEnumerator MoveCartGuy() 
	{
		while (_cartGuyAnimation.isPlaying && PikeGameParent.activeSelf) 
		{
			// Pike.activeSelf guards the swap, so it happens once: after it the animated pike is
			// inactive.
			if (Pike.activeSelf && IsWalkOutAnimationDone()) 
			{
				StaticPike.gameObject.SetActive(true);
				Pike.SetActive(false);
				Maraca1.SetActive(true);
				Maraca2.SetActive(true);
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		CartGuy.SetActive(false);
		yield break;
	}
	
	private bool IsWalkOutAnimationDone() 
	{
		float frameRate = _cartGuyAnimation["Cartguy walking out"].clip.frameRate;
		// Threshold in seconds: at a clip rate of 30, 15 / 30 gives 0.5, so with speed 1 the
		// walk-out counts as done once its time exceeds 0.5.
		float frames = 15 / frameRate;
		
		return (_cartGuyAnimation["Cartguy walking out"].time > frames * _cartGuyAnimation["Cartguy walking out"].speed);
	}
}
