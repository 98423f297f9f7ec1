/*
 * Shows a value as stars of up to five points each: SetValue resets every star to "empty", clamps
 * the value to 0..Stars.Count*5 and fills stars in order, so 12 with 3 stars gives star_5, star_5,
 * star_2.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStarLabel : MonoBehaviour
{
    public List<UISprite> Stars;

    private int value;

    public virtual void SetValue(int value)
    {
        for (int i = 0; i < Stars.Count; i++)
        {
            Stars[i].spriteName = "empty";
        }

        value = Mathf.Clamp(value, 0, Stars.Count * 5);

        for (int i = 0; i < value; i++)
        {
            int barIndex = Mathf.FloorToInt(i / 5f);
            int starIndex = i - (barIndex * 5) + 1;

            Stars[barIndex].spriteName = "star_" + starIndex;
        }
    }
}
