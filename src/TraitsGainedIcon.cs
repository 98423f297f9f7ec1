/*
 * Fades Panel in to full alpha over 1 using NGUI's TweenAlpha; the adventure variant also
 * schedules a fade back to 0 through LAHelpers.ExecuteIn with 1.1f.
 */
using UnityEngine;

public class TraitsGainedIcon : MonoBehaviour
{
    public UILabel AmountLabel = null;
    public UISprite TraitsIcon = null;
    public UIPanel Panel = null;

    public void DisplayComic()
    {
        TweenAlpha.Begin(Panel.gameObject, 1f, 1f);
    }

    public void DisplayAdventure()
    {
        TweenAlpha.Begin(Panel.gameObject, 1f, 1f);
        LAHelpers.ExecuteIn(1.1f, () =>
        {
            TweenAlpha.Begin(Panel.gameObject, 1f, 0f);
        });
    }
}
