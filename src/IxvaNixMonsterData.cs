/*
 * Holds the inspector-assigned parts of a monster character: its model, animation name parts,
 * effect objects and socket points, its combat AI, and its animation data, including the clips for
 * changing between human and monster form.
 */
using UnityEngine;

public class IxvaNixMonsterData : MonoBehaviour
{
	[Header("--- Object References ---")]
	public GameObject characterModelObj;

	public string animationPrefix = string.Empty;

	public string animationAffix = string.Empty;

	public GameObject stunEffect;

	public GameObject center;

	public GameObject targetIndicator;

	public ParticleSystem runParticles;

	public GameObject feetSocket;

	public GameObject castingParticles;

	public GameObject rightHandSocket;

	public GameObject leftHandSocket;


	[Header("--- Monster Combat AI Script ---")]
	public IxvaNixMonsterAI combatAI;


	[Header("--- Animation Settings ---")]
	public Animation animation;

	public AnimationData animationData;


	[Header("--- Special Monster Animations ---")]
	public CombatEntityAnimationData changeToHumanAnimation;

	public CombatEntityAnimationData changeToMonsterAnimation;

	private void Start()
	{
		// If no AI was assigned in the inspector, an IxvaNixMonsterAI on the same GameObject is
		// used instead; the field stays null if there is none.
		if (this.combatAI == null)
		{
			this.combatAI = base.GetComponent<IxvaNixMonsterAI>();
		}
	}
}
