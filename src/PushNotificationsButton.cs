/*
 * On click, reads the state of the NGUI toggle that sent the event.
 */
using UnityEngine;

public class PushNotificationsButton: MonoBehaviour
{
	
	void OnClick()
	{
		bool toggle = UIToggle.current.value;	
	}
}
