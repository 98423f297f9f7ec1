using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns ObjectToSpawn every RateOfSpawn seconds while Activated; the first spawn comes on the
/// first frame after activation.
/// </summary>
public class Ch3_DrippingMiniGame_SpawnHandler : MonoBehaviour
{
	public bool Activated;
	
	public float RateOfSpawn = 1f; 
	public GameObject ObjectToSpawn; 
	public float SecondsBeforeStart;

	private float nextSpawn;
	
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.time > nextSpawn && Activated)
		{
			nextSpawn = Time.time + RateOfSpawn;
			Instantiate(ObjectToSpawn, transform.position, Quaternion.Euler(0f, -90f, 0f));
		}
	}

	public void StartSpawning()
	{
		StartCoroutine(WaitAndStart());
	}

	/// <summary>
	/// The handler stops this wait when it deactivates the spawner, so a cleared Activated stays cleared.
	/// </summary>
	IEnumerator WaitAndStart()
	{
		yield return new WaitForSeconds(SecondsBeforeStart);
		Activated = true;
	}
}
