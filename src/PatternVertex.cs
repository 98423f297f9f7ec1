/*
 * Node of a touch pattern. Its Image is fetched lazily from the same object. IsTouched follows
 * pointer enter and exit. OnTouch swaps the sprite, while OnNext also fades the alpha to 1 over
 * 0.1 s and activates the node.
 */
using UnityEngine;

public class PatternVertex : MonoBehaviour {

    public UnityEngine.UI.Image Sprite
    {
        get
        {
            if (_sprite == null) _sprite = GetComponent<UnityEngine.UI.Image>();
            return _sprite;
        }
        set
        {
            _sprite = value;
        }
    }
    public bool IsTouched = false;

    private UnityEngine.UI.Image _sprite;

    public void PointerEntered()
    {
        IsTouched = true;
    }

    public void PointerExited()
    {
        IsTouched = false;
    }

    public void OnTouch(Sprite touchedSprite)
    {
        Sprite.sprite = touchedSprite;
    }

    public void OnNext(Sprite nextSprite)
    {
        Sprite.sprite = nextSprite;
        Sprite.CrossFadeAlpha(1, 0.1f, false);
        this.gameObject.SetActive(true);
    }
}
