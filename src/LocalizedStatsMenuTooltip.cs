/*
 * On press, sends CustomMethod, if set, to Target or to itself, then passes the localized text for
 * LocalizationID to StatsMenuBase, which shows it on press and hides it on release.
 */
using UnityEngine;

public class LocalizedStatsMenuTooltip : MonoBehaviour
{
	public string LocalizationID;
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

		string text = LocalizationData.GetData(LocalizationID);
		InstancedMonoBehaviour<StatsMenuBase>.Instance.DisplayTooltip(over, text, transform.position);
	}
}
