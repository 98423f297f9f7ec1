/*
 * Singleton holding the event nodes for combat sounds: attacks, hits, their critical variants,
 * blocks and kills.
 */
using UnityEngine;

[Prefab("ChallengeEntityAUDIO", false)]
public class ChallengeEntityAudio : SuperSingleton<ChallengeEntityAudio>
{
	public EventNode attack;
	public EventNode critAttack;
	public EventNode hit;
	public EventNode critHit;
	public EventNode block;
	public EventNode killed;
}
