using UnityEngine;

public class AdvRandomOrcWorkerHelmSelector : OrcWorkerHelmSelector
{
	// Use this for initialization
	void Start ()
	{
		// Random.Range with int bounds excludes the max, so only helm values 3 and 4 are picked.
		HelmToUse = (OrcWorkerHelmSelector.HelmType)Random.Range(3, 5);
	}

}
