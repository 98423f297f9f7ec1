/*
 * Opens a social media page when clicked. SetURLs, run in Start, maps the lower-cased inspector
 * tag to a web address, an app URL scheme, a bundle ID and a package name. Awake picks how clicks
 * arrive: with a Unity UI Button the page opens from its onClick event, otherwise from the OnClick
 * message, so a click opens the page once. CheckIfAppExists asks the Android package manager
 * whether a package can be launched.
 */
using UnityEngine;
using UnityEngine.UI;
public class SocialMediaButton : MonoBehaviour {

    [SerializeField]
    private string _mediaNameTag;

    private string _appURLScheme;
    private string _defaultURL;
    private string _bundleID;
    private string _packageName;
    
    private Button _button;

    /// <summary>
    /// True when no Unity UI Button is on this object, so clicks come only through the OnClick
    /// message.
    /// </summary>
    private bool _isPhysicalButton;

	void Awake () {
        _button = transform.GetComponent<Button>();
	    if(_button == null)
	    {
	        _isPhysicalButton = true;
	    }
	    else
	    {
	        _isPhysicalButton = false;
	        _button.onClick.AddListener(OpenExternalURL);
	    }
	}
	
	// Use this for initialization
	void Start () {
        SetURLs();
	    
	}

    /// <summary>
	/// Sets the urls.
	/// </summary>
    private void SetURLs()
    {
        // Lower-casing makes the match ignore case, so "YT" selects the same case as "yt".
        _mediaNameTag = _mediaNameTag.ToLower();

        switch (_mediaNameTag)
        {
            case "facebook":
            case "fb":
            case "face":
                _defaultURL = "https://www.facebook.com/examplegame";
                _appURLScheme = "fb://page/examplegame";
                _bundleID = "com.facebook.Facebook";
                _packageName = "com.facebook.katana";
                break;
            case "youtube":
            case "yt":
                _defaultURL = "https://www.youtube.com/user/examplestudio";
                _appURLScheme = "youtube://www.youtube.com/user/examplestudio";
                _bundleID = "com.youtube.android.youtube";
                _packageName = "com.google.android.youtube";
                break;
            case "tumblr":
                _defaultURL = "http://examplegame.tumblr.com/";
                _appURLScheme = "tumblr://x-callback-url/blog?blogName=examplegame";
                _bundleID = "com.facebook.Facebook";
                _packageName = "com.tumblr";
                break;
            case "twitter":
                _defaultURL = "https://www.twitter.com/examplegame";
                _appURLScheme = "twitter://user?screen_name=examplegame";
                _bundleID = "com.atebits.Tweetie2";
                _packageName = "com.twitter.android";
                break;
            case "instagram":
                _defaultURL = "https://www.instagram.com/examplegame/";
                _appURLScheme = "instagram://user?username=examplegame";
                _bundleID = "com.burbn.instagram";
                _packageName = "com.instagram.android";
                break;
            // An unrecognised tag gets the same values as the first case.
            default:
                _defaultURL = "https://www.facebook.com/examplegame";
                _appURLScheme = "fb://page/examplegame";
                _bundleID = "com.facebook.Facebook";
                _packageName = "com.facebook.katana";
                break;
        }

    }


    /// <summary>
    /// Called by the UIButtonEvent of UIButton or UIButtonCallBack component,
    /// Don't do anything if we're using unity's uibutton, since it goes through that route
    /// </summary>
    void OnClick()
    {
        // With a Unity UI Button the page already opens through its onClick listener, so this
        // message is ignored in that case to avoid opening the page twice.
        if (_isPhysicalButton)
        {
            OpenExternalURL();
        }
    }


    private void OpenExternalURL()
    {
            // Only the web address is opened here; this method does not read the scheme, bundle ID
            // or package name.
            Application.OpenURL(_defaultURL);


    }

    /// <summary>
    /// Checks if social media app exists on the iOS app or android
    /// </summary>
    /// <returns><c>true</c>, if app exists was checked, <c>false</c> otherwise.</returns>
    /// <param name="appID">App ID.</param>
    private bool CheckIfAppExists(string appID)
    {
        // Reaches the current Android activity through Unity's player class to get its package
        // manager.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        //if the app is installed, no errors. Else, doesn't get past next line
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", appID);
        }catch(System.Exception ex)
        {
            Debug.Log("Exception; " + ex.ToString());
        }

        // A package that has a launch intent counts as present; a null result, or an exception
        // during the lookup, gives false.
        if (launchIntent == null)
            return false;
        return true;
    }
}
