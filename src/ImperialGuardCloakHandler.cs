/*
 * Each physics step shows the closed cloak while the bone's local x is above -0.05, otherwise the
 * open one.
 */
using UnityEngine;

public class ImperialGuardCloakHandler : MonoBehaviour
{
	public GameObject CloakBone;
	public GameObject CloakClose, CloakOpen;
	
	void FixedUpdate()
	{
		if(CloakBone.transform.localPosition.x > -0.05)
		{
			CloakClose.SetActive(true);
			CloakOpen.SetActive(false);
		} else
		{
			CloakClose.SetActive(false);
			CloakOpen.SetActive(true);
		}
	}
}
