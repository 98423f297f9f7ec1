using UnityEngine;

public class FinalRandomOrcWorkerHelmSelector : OrcWorkerHelmSelector
{
	// Use this for initialization
	void Start ()
	{
		// Int Random.Range excludes the max, so helm values 0 to 2.
		HelmToUse = (OrcWorkerHelmSelector.HelmType)Random.Range(0, 3);
	}

}
