/*
 * Turns the AudioSource's GameObject on or off according to Enable, then calls Use.
 */
using UnityEngine;

public class UpdateStateStaticSoundEffect : GenericTriggerAction {

	public AudioSource Source;

	public bool Enable = true;
	 
	public override void DoAction (TriggerBase b)
	{
		Source.gameObject.SetActive(Enable);
		b.Use();
	}
	
}
