/*
 * When reset, rebuilds the parent SwitchGroup's state list from every SwitchState found under that
 * group, including deeper descendants.
 */
using UnityEngine;
using System.Linq;

public class SwitchState : Node
{
	public override void Reset()
	{
		base.Reset();

		if (transform.parent == null)
			return;

		SwitchGroup sg = transform.parent.GetComponent<SwitchGroup>();

		if (sg == null)
			return;

		sg.switchStates.Clear();
		sg.switchStates = sg.GetComponentsInChildren<SwitchState>().ToList();
	}
}
