/*
 * Draws a rating as stars that each hold up to five points, and shows the difference between
 * BaseValue and NewValue as one spike sprite per point, green for a gain and red for a loss.
 * Setting either property clamps it and redraws everything through UpdateDisplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIMenuStarLabel : MonoBehaviour
{
    private int baseValue = 0;
    private int newValue = 0;

    public List<UISprite> Stars;
    public List<UISprite> StarBackgrounds;
    public List<UISprite> Spikes = new List<UISprite>();

    public int BaseValue 
    { 
        get
        {
            return baseValue;
        }

        set
        {
            // Each star holds five points, so with 3 stars BaseValue is limited to 0..15.
            baseValue = Mathf.Clamp(value, 0, Stars.Count * 5);
            UpdateDisplay();
        }
    }

    public int NewValue
    {
        get
        {
            return newValue;
        }

        set
        {
            // NewValue is capped by the spike count, since each point of change uses the spike at
            // that point's index.
            newValue = Mathf.Clamp(value, 0, Spikes.Count);
            UpdateDisplay();
        }
    }


    public void UpdateDisplay()
    {
        //turn off all spikes
        for (int i = 0; i < Spikes.Count; i++)
        {
            Spikes[i].gameObject.SetActive(false);
        }

        //turn off all stars
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].spriteName = string.Empty;
            StarBackgrounds[i].spriteName = string.Empty;
        }

        //base value
        for (int i = 0; i < BaseValue; i++)
        {
            // Point i falls on star i/5 and sets that star's sprite to star_1 through star_5;
            // BaseValue 7 leaves star 0 at star_5 and star 1 at star_2.
            int barIndex = Mathf.FloorToInt(i / 5f);
            int starIndex = i - (barIndex * 5) + 1;

            StarBackgrounds[barIndex].spriteName = "star_empty";
            Stars[barIndex].spriteName = "star_" + starIndex;
        }

        //the change
        if (NewValue == BaseValue)
            return;

        // A gain lights spikes BaseValue through NewValue-1 green; going from 7 to 9 lights spikes
        // 7 and 8 and gives star 1 an empty background.
        int num = NewValue - BaseValue;
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                int stickBarIndex = Mathf.FloorToInt((BaseValue + i) / 5f);
                StarBackgrounds[stickBarIndex].spriteName = "star_empty";
                Spikes[BaseValue + i].color = Color.green;
                Spikes[BaseValue + i].gameObject.SetActive(true);
            }
        }
        else
        {
            // A loss lights the spikes just below BaseValue red, counting down: going from 7 to 4
            // lights spikes 6, 5 and 4.
            for (int i = 0; i < -num; i++)
            {
                if (BaseValue - i < 0)
                    break;

                int stickBarIndex = Mathf.FloorToInt((BaseValue - i - 1) / 5f);
                StarBackgrounds[stickBarIndex].spriteName = "star_empty";
                Spikes[BaseValue - i - 1].color = Color.red;
                Spikes[BaseValue - i - 1].gameObject.SetActive(true);
            }
        }
    }
}
