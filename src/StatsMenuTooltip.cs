/*
 * Shows a tooltip on press and hides it on release. SendMessage runs synchronously, so a
 * CustomMethod such as StatsMenuSkillsIcon.DisplayTooltip can set TooltipToShow before it is
 * displayed.
 */
using UnityEngine;

public class StatsMenuTooltip : MonoBehaviour
{
	public string TooltipToShow;
	public GameObject Target;
	public string CustomMethod;
	
	private void OnPress (bool over) 
	{
		if(over)
		{
			if(CustomMethod != string.Empty)
			{
				if(Target == null)
					Target = gameObject;

				Target.SendMessage(CustomMethod, this, SendMessageOptions.DontRequireReceiver);
			}
		}

		InstancedMonoBehaviour<StatsMenuBase>.Instance.DisplayTooltip(over, TooltipToShow, transform.position);
	}
}
