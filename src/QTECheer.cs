/*
 * Slider QTE that adds an extra image. The slider's handle graphic is drawn at 1.5 times its size.
 * Reset fades the image in and places the countdown below the info text.
 */
using UnityEngine;

public class QTECheer : QTESlider {

    public UnityEngine.UI.Image NateCheerImage;
    
    void Start()
    {
        var scale = new Vector3(1.5f, 1.5f, 1.5f);
        ArrowSlider.targetGraphic.rectTransform.localScale = scale;
    }

    public override void Reset()
    {
        base.Reset(); 
        NateCheerImage.CrossFadeAlpha(1, 0.2f, false);
        UIHelper.PlaceBelowUIElement(InstancedMonoBehaviour<QTEHandler>.Instance.InfoText.rectTransform, CountdownText.rectTransform);
    }

    protected override void AddUIElements()
    {
        base.AddUIElements();
        uiElements.Add(NateCheerImage);

    }
}
