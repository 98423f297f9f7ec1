/*
 * Inspector attribute holding a height (default 100) and an optional label for a property drawer
 * to read.
 */
using UnityEngine;

public class TextAreaTAttribute: PropertyAttribute
{
    public string Label;
    public int Height = 100;

    public TextAreaTAttribute(){}
    public TextAreaTAttribute(int height, string label = "")
    {
        Height = height;
        Label = label;
    }
}
