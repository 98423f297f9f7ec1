/*
 * Drives the locked end-of-chapter book: it shows the chapter's store price on the buy button,
 * starts a purchase, and plays the unlock sequence once the chapter counts as bought. Start checks
 * the bought state first. If the chapter is already bought, it swaps the buttons for the continue
 * button and deactivates the book; otherwise it fills in the price. Update polls the bought state
 * every frame and calls Unlock once, guarded by _isUnlocking. BuyChapter refuses presses while the
 * store is showing or while _isAcceptingInput is cleared, which happens during the connecting
 * animation and while the app lacks focus.
 */
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.Store;

public class EndOfChapterBook : MonoBehaviour 
{
    [SerializeField] ChapterSelectionMenuHandler.Chapters _chapter;

    //All the animations / transforms that make the book open
    [SerializeField] new Animation                  _animation;
    [SerializeField] Transform                      _particlesParent;
    [SerializeField] Transform                      _buyButtonTransform;            //When pushing this while debuggin, call the function, don't simulate a press.
    [SerializeField] Transform                      _saveMoneyLabelTransform;
    [SerializeField] ParticleSystem                 _purchaseParticles;
    [SerializeField] float                          _purchaseParticleDelay;         //Delays to play certain 
    [SerializeField] Transform                      _notNowButtonTransform;         //Pressing this changes the text from Not Now => Continue
    [SerializeField] Transform                      _continueButtonTransform;       //Pressing this just sends to the chapter we just unlocked.
    [SerializeField] Transform                      _thankYouLabelTransform;
    [SerializeField] Transform                      _whiteTextTransform;

    [SerializeField] UILabel                        _buyButtonLabel;

    [SerializeField] bool                           _debug;

    [SerializeField] AudioClip                      _starExplosionSound;

    //This lock just prevents the state from being checked every frame.
    bool                                            _isUnlocking;
    bool                                            _isAcceptingInput;
                                                    
    void Start()
    {
        _isUnlocking = false;
        _isAcceptingInput = true;
        _thankYouLabelTransform.gameObject.SetActive(false);

        // With _debug set, this check is skipped and the book starts locked, but Update still
        // polls the real bought state.
        if(!_debug && InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(_chapter))
        {
            Debug.Log ("Chapter is BOUGHT!");
            _isUnlocking = true;

            //Deactivate the Not Now & Buy
            _notNowButtonTransform.gameObject.SetActive(false);
            _buyButtonTransform.gameObject.SetActive(false);

            //Activate the next chapter button.
            _continueButtonTransform.gameObject.SetActive(true);


            //Disable this object
            this.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log ("Chapter is NOT BOUGHT!");
            _continueButtonTransform.gameObject.SetActive(false);

            if(SoomlaStore.Initialized)
                _buyButtonLabel.text = (((PurchasableVirtualItem)StoreInfo.GetItemByItemId(GetChapterID())).PurchaseType as PurchaseWithMarket).MarketItem.MarketPriceAndCurrency;
            else
                _buyButtonLabel.text = "offline";

            if(_buyButtonLabel.text == string.Empty)
            {
                _buyButtonLabel.text = "offline";
            }
        }
    }

    //This is just a convenience function.
    string GetChapterID()
    {
        // Maps the chapter to its store item id. Chapters without an unlock item give an empty
        // string.
        switch(_chapter)
        {
            case ChapterSelectionMenuHandler.Chapters.TWO:      return LightsApprenticeStoreAssets.UNLOCK_CHAPTER2.ItemId;
            case ChapterSelectionMenuHandler.Chapters.THREE:    return LightsApprenticeStoreAssets.UNLOCK_CHAPTER3.ItemId;
            case ChapterSelectionMenuHandler.Chapters.FOUR:     return LightsApprenticeStoreAssets.UNLOCK_CHAPTER4.ItemId;
            default:                                            return string.Empty;
        }
    }

	
	// Update is called once per frame
	void Update ()
    {
        //Even if they go into the chapter they just unlocked, they will come back to this scene and press the back
        //button to see the unlock fade away... That's cool though.
	    if(!_isUnlocking && InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.HasBoughtChapter(_chapter))
        {
            _isUnlocking = true;
            Unlock();
        }
	}

    public void BuyChapter()
    {
        if(InstancedMonoBehaviour<StoreUIState>.Instance.IsStoreShowing || !_isAcceptingInput)
            return;

        // The connecting animation runs for the full five seconds whether or not the purchase
        // finishes first, and blocks repeated presses meanwhile.
        StartCoroutine(BlockBuyButton(5));
        InstancedMonoBehaviour<ChapterSelectionMenuHandler>.Instance.BuyChapter(_chapter);
        // Reports the press together with the cycler's static flag for whether the slideshow was
        // opened in this scene.
        UnityAnalyticsWrapper.CustomEvent("EndChapterPurchased",new System.Collections.Generic.Dictionary<string,object>{ {"ClickedBuy",true}, {"ClickedView",EndChapterBookCycler._didView}});
    }
	
    public void Unlock()
    {
        _animation.Play("Lock and  Cover Comes off.");
        // Restarts the unlock animation from its first frame. Its length also decides when the Not
        // Now button turns into Continue.
        _animation["Lock and  Cover Comes off."].normalizedTime = 0;
        StartCoroutine(ScaleTransform(0.4f, _buyButtonTransform, _buyButtonTransform.localScale, Vector3.zero));
        // Both of these calls start from the buy button's scale rather than their own, so the
        // label and the white text take that size before shrinking to zero.
        StartCoroutine(ScaleTransform(0.4f, _saveMoneyLabelTransform, _buyButtonTransform.localScale, Vector3.zero));
        StartCoroutine(ScaleTransform(0.4f, _whiteTextTransform, _buyButtonTransform.localScale, Vector3.zero));
        // The button shrinks over 0.3 s. Once the animation's length minus 0.3 s has passed, it
        // reappears as Continue with the thank-you label shown, and it finishes growing back as
        // the animation ends.
        StartCoroutine(ChangeNotNowButtonLabel(0.3f, _animation["Lock and  Cover Comes off."].length - 0.3f));
        StartCoroutine(PlayPurchaseParticles(_purchaseParticleDelay));

        //Disable all the other particle systems
        ParticleSystem[] _particleSystems = _particlesParent.GetComponentsInChildren<ParticleSystem>();
        // Every child particle system except the purchase burst stops emitting new particles;
        // particles already alive run out on their own.
        foreach(ParticleSystem _ps in _particleSystems)
        {
            if(_ps != _purchaseParticles)
            {
                ParticleSystem.EmissionModule emission = _ps.emission;
                emission.enabled = false;
            }
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus, for example while a purchase dialog is in front, blocks BuyChapter.
        // Regaining focus allows presses again, even if the connecting animation is still running.
        _isAcceptingInput = hasFocus;
    }

    IEnumerator ScaleTransform(float duration, Transform target, Vector3 startScale, Vector3 endScale)
    {
        target.localScale = startScale;
        float t = 0;
        while(t < 1)
        {
            target.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return null;
            // t rises from 0 to 1 at 1/duration per second. The last frame inside the loop is
            // short of 1, so the final assignment snaps the target to endScale.
            t += (1/duration) * Time.deltaTime;
        }
        target.localScale = endScale;
    }

    IEnumerator ChangeNotNowButtonLabel(float duration, float animDuration)
    {
        Vector3 orgScale = _notNowButtonTransform.transform.localScale;

        StartCoroutine(ScaleTransform(duration, _notNowButtonTransform.transform, orgScale, Vector3.zero));
        yield return new WaitForSeconds(animDuration);

        _thankYouLabelTransform.gameObject.SetActive(true);
        _notNowButtonTransform.GetComponentInChildren<UILabel>().text = "Continue";
        StartCoroutine(ScaleTransform(duration, _notNowButtonTransform.transform, Vector3.zero, orgScale));
    }

    IEnumerator PlayPurchaseParticles(float delay)
    {
        yield return new WaitForSeconds(delay);
        _purchaseParticles.gameObject.SetActive(true);
        NGUITools.PlaySound(_starExplosionSound);
    }

    IEnumerator BlockBuyButton(float duration)
    {
        UILabel buyBtnLabel = _buyButtonTransform.GetComponentInChildren<UILabel>();
        string btnText      = buyBtnLabel.text;

        string[] connectingStrings = new string[4] {"connecting", "connecting.", "connecting..", "connecting..."};

        float timer = 0;

        _isAcceptingInput = false;

        // One pass of the inner loop takes 0.8 s, and the outer condition is checked only between
        // passes. A duration of 5 therefore gives seven passes: the timer reads 4.8 after six, so
        // a seventh runs, ending at about 5.6 s.
        while(timer < duration)
        {
            for(int i = 0; i < connectingStrings.Length; i++)
            {
                buyBtnLabel.text = connectingStrings[i];
                yield return new WaitForSeconds(0.2f);
                timer += 0.2f;
            }
        }

        //Switch back
        buyBtnLabel.text = btnText;

        _isAcceptingInput = true;
    }
}
