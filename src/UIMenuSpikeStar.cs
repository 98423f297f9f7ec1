/*
 * Holds a list of spike sprites for other code to reference; it has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMenuSpikeStar : MonoBehaviour
{
    public List<UISprite> Spikes;
}
