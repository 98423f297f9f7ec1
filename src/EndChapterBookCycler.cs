/*
 * Shows a set of book images by scaling them in and out along an animation curve, either as one
 * automatic slideshow or one step at a time. CycleThroughImages runs the whole sequence once and
 * ignores calls while it is running. NextImage advances an index that wraps from the last image
 * back to -1, meaning no image is shown. Each fade grows a target from zero to its own scale or
 * shrinks it back, and hides it at the end of a fade-out. The static _didView flag records that
 * the slideshow was started and is read when a purchase is reported.
 */
using UnityEngine;
using System.Collections;

public class EndChapterBookCycler : MonoBehaviour 
{
    [SerializeField] Transform[] _imageObjects;

    //Whenever the player presses 'view', we fade the images in and out bringing the animation to test the player.
    public void CycleThroughImages()
    {
        if(_isRunning)
            return;
        StartCoroutine(CycleImages());
    }

    int _curIndex    = -1;
    public void NextImage()
    {
        _curIndex++;
        // Index -1 is the state with no image shown. With 3 images, presses go 0, 1, 2, then -1,
        // which fades the last image out.
        if(_curIndex >= _imageObjects.Length)
            _curIndex = -1;
        StartCoroutine(ChangeImage());
    }

    public void PrevImage()
    {

    }

    bool _isRunning;
    public static bool _didView;

    void Awake()
    {
        _curIndex       = -1;
        _isRunning      = false;
        _didView        = false;
    }

    [SerializeField] AnimationCurve _curve;

    IEnumerator CycleImages()
    {
        _isRunning = true;
        _didView = true;
        for(int i = 0; i < _imageObjects.Length; i++)
        {
            if(i == 0)
            {
                //First we just fade in *SLOWLY* the first image.
                yield return  StartCoroutine(FadeImage(0.4f, _imageObjects[i], true));
                yield return new WaitForSeconds(1f);
            }
            else
            {
                StartCoroutine(FadeImage(0.25f, _imageObjects[i - 1], false));
                yield return new WaitForSeconds(0.125f);                                  //Wait a little bit before we reverse to the other image.
                yield return StartCoroutine(FadeImage(0.25f, _imageObjects[i], true));
                yield return new WaitForSeconds(1f);
            }
        }

        // The slideshow ends with the final image scaled away, and only then can another slideshow
        // start.
        yield return StartCoroutine(FadeImage(0.4f, _imageObjects[_imageObjects.Length - 1], false));
        _isRunning = false;
    }

    IEnumerator ChangeImage()
    {
        if(_curIndex == 0)
        {
             yield return StartCoroutine(FadeImage(0.4f, _imageObjects[_curIndex], true));
        }
        else if(_curIndex == -1)
        {
            yield return StartCoroutine(FadeImage(0.4f, _imageObjects[_imageObjects.Length - 1], false));
        }
        else
        {
            yield return StartCoroutine(FadeImage(0.4f, _imageObjects[_curIndex - 1], false));
            yield return StartCoroutine(FadeImage(0.4f, _imageObjects[_curIndex], true));
        }
    }

    IEnumerator FadeImage(float duration, Transform target, bool _isFadingIn)
    {
        Vector3 orgScale = target.localScale;

        if(_isFadingIn)
            target.localScale = Vector3.zero;

        target.gameObject.SetActive(true);

        float t = 0;
        while(t < 1)
        {
            if(_isFadingIn)
                target.localScale = Vector3.Lerp(Vector3.zero, orgScale, _curve.Evaluate(t));
            else
                target.localScale = Vector3.Lerp(orgScale, Vector3.zero, _curve.Evaluate(t));
            yield return null;
            t += (1/duration) * Time.deltaTime;
        }

        if(!_isFadingIn)
        {
            target.gameObject.SetActive(false);
        }

        // The loop's last frame evaluated the curve below t = 1, so the original scale is restored
        // afterwards. A faded-out object is already inactive by this point.
        target.localScale = orgScale;
    }
}
