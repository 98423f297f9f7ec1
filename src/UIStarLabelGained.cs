using UnityEngine;
using System.Collections.Generic;

public class UIStarLabelGained : UIStarLabel
{
    public List<UISprite> StarBackgrounds;
    public List<UISprite> StarsGained;

    /// <summary>
    /// Stars shows the base value and StarsGained the base plus gain. Value and value+gained are
    /// both limited to five per star.
    /// </summary>
    public void SetValue(int value, int gained)
    {
        //clear all bars
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].spriteName = "empty";
            StarsGained[i].spriteName = "empty";
            StarBackgrounds[i].spriteName = "empty";
        }

        value = Mathf.Clamp(value, 0, Stars.Count * 5);
        gained = Mathf.Min(gained, Stars.Count * 5 - value);

        //base value
        for (int i = 0; i < value; i++)
        {
            int barIndex = Mathf.FloorToInt(i / 5f);
            int starIndex = i - (barIndex * 5) + 1;

            Stars[barIndex].spriteName = "star_" + starIndex;
        }

        //value including what was gained
        for (int i = 0; i < value + gained; i++)
        {
            int barIndex = Mathf.FloorToInt(i / 5f);
            int starIndex = i - (barIndex * 5) + 1;

            StarsGained[barIndex].spriteName = "star_" + starIndex;
        }

        //backgrounds for every used bar
        for (int i = 0; i < value + gained; i++)
        {
            int barIndex = Mathf.FloorToInt(i / 5f);

            StarBackgrounds[barIndex].spriteName = "star_empty";
        }
    }
}
