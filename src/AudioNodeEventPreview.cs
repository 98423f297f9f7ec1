/*
 * An empty serializable class that has no fields or behavior.
 */
using UnityEngine;

[System.Serializable]
public class AudioNodeEventPreview {
}
