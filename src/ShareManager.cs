using UnityEngine;
using System.IO;

/// <summary>
/// Singleton on top of NativeShare that adds image sharing and a one-time rate prompt.
/// </summary>
public class ShareManager : NativeShare
{
    /// <summary>
    /// PlayerPrefs flag: 1 stops the rate prompt for good, while 0 or an absent key still lets it
    /// show.
    /// </summary>
    const string APP_RATED_KEY = "IS_APP_RATED_STATUS";

    static ShareManager instance;
    public static ShareManager Instance
    {
        get
        {
            // Reuses an instance already in the scene before creating a new GameObject for it.
            if (instance == null)
            {
                instance = FindObjectOfType<ShareManager>();

                if (instance == null)
                {
                    instance = new GameObject("ShareManager").AddComponent<ShareManager>();
                }
            }
            return instance;
        }
    }

    const string androidAppUrl = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME&hl=en";
    const string appleAppId = "YOUR_APPLE_APP_ID";
    const string ratePopupTitle = "Please rate Light Apprentice";
    const string ratePopupMessage = "Takes just a moment! It's very important for us to know what you think.";

    /// <summary>
	/// Share text with an image attached. message will show up in all parts of the share.
	/// </summary>
	/// <param name="message">Message send to user.</param>
	/// <param name="url">URL.</param>
	/// <param name="image">Image.</param>
	/// <param name="subject">Subject for Email.</param>
    public void ShareImageWithMessage(string message, string url, Texture2D image, string subject = "")
    {

        // A null image is only logged; SaveImageToFile then returns an empty path, which is passed
        // to Share.
        if (image == null)
        {
            Debug.LogError("Share failed because image texture is null!");
        }
        string path = SaveImageToFile(image);

 
		// The texture is unloaded right after Share returns, so callers must not reuse it.
		Share(message, path, url, subject);
        Resources.UnloadAsset(image);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Shows a Rate App Popup UI. Has a check in place to test if we have already rated the app. 
    /// </summary>
    public void ShowRateAppPopup()
    {
        // Skips the dialog once the player has rated or declined.
        if (!CanShowRateAppPopup())
        {
            return;
        }

        // create rate us dialog with default settings
        MobileNativeRateUs androidRatingDialog = new MobileNativeRateUs(ratePopupTitle, ratePopupMessage);

		androidRatingDialog.appleId = appleAppId;
		androidRatingDialog.SetAndroidAppUrl(androidAppUrl);

        // listen for events
        androidRatingDialog.OnComplete += OnRatePopUpClose;

        // show dialog
        androidRatingDialog.Start();
    }

    /// <summary>
    /// Save Image Texture to file for caching.
    /// </summary>
    /// <returns>File path.</returns>
    /// <param name="image">Image to cache to file.</param>
    private string SaveImageToFile(Texture2D image)
    {
        // An empty string is the failure result for a null texture or a failed PNG encode.
        if (image == null)
        {
            Debug.Log("Share Image UITexture was Null!");
            return string.Empty;
        }

        //cache to persistent file
        byte[] bytes = image.EncodeToPNG();

        if (bytes == null)
        {
            Debug.Log("Share image could not be encoded into PNG Bytes data!");
            return string.Empty;
        }

        // Fixed name under persistentDataPath, so each share overwrites the previous image.
        string filename = "shareImage.png";
        string path = Application.persistentDataPath + "/" + filename;

        File.WriteAllBytes(path, bytes);

        return path;
    }
    #region Rate App Popup Methods

    /// <summary>
    /// Check if we can show rate app popup.
    /// </summary>
    /// <returns><c>true</c>, if rate popup can be shown, <c>false</c> otherwise.</returns>
    public static bool CanShowRateAppPopup()
    {
        // Only a stored 1 blocks the prompt; a missing key or 0 allows it.
        if (PlayerPrefs.HasKey(APP_RATED_KEY))
        {
            if (PlayerPrefs.GetInt(APP_RATED_KEY) == 1)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Handler for when dialog closes and can check the result of the popup to decide what to do ie: 
    /// rate now , not interested ( don't show anymore ), remind later ( can be shown again )
    /// </summary>
    /// <param name="result">Popup result.</param>
    private void OnRatePopUpClose(MNDialogResult result)
    {
        // RATED and DECLINED both store 1 and stop the prompt permanently, while REMIND stores 0
        // so it can show again. Any other result leaves the flag unchanged. Save writes it out
        // immediately.
        switch (result)
        {
            case MNDialogResult.RATED:
                PlayerPrefs.SetInt(APP_RATED_KEY, 1);
                PlayerPrefs.Save();
                break;

            case MNDialogResult.REMIND:
                PlayerPrefs.SetInt(APP_RATED_KEY, 0);
                PlayerPrefs.Save();
                break;

            case MNDialogResult.DECLINED: // Not Interested
                PlayerPrefs.SetInt(APP_RATED_KEY, 1);
                PlayerPrefs.Save();
                break;
        }
    }

    #endregion
}
