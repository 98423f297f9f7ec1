/*
 * Holds an experience amount for other code to read.
 */
using UnityEngine;

public class EnemyExperienceReward : MonoBehaviour
{
	public int ExperienceGiven;
}
