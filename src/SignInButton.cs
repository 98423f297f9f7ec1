/*
 * Signs in or out of Google Play through AchievementManager, depending on
 * Social.localUser.authenticated. The label is then set from that same flag as read right after
 * the call.
 */
using UnityEngine;

public class SignInButton : MonoBehaviour
{
	
	public UILabel Label;
	
	private string _signInText = string.Empty;

	void Start()
	{
	  	_signInText = "Sign in to google play services"; 
		Label.text = _signInText;
	}
	
	public void ToggleSigningInOrOut()
	{
		// Google logout
		if(Social.localUser.authenticated)
		{
			AchievementManager.Instance.SignOut();
		}
		// Google login
		else
		{
			AchievementManager.Instance.Authenticate();
		}
		
		// Update text
		Label.text = (Social.localUser.authenticated ? "Sign out" : _signInText);
	}
	
	
}
