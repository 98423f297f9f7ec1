/*
 * Holds the label and anchor that DamageTextHandler sets up and animates for each floating text.
 */
using UnityEngine;

public class DamageText : MonoBehaviour
{
    public UILabel Text;

    public UIAnchor Anchor;
}
