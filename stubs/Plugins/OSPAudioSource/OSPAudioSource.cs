// Stand-in for the Oculus spatializer's OSPAudioSource component: a plain component (the game's AudioSourceVR derives from it and calls nothing of it).
using UnityEngine;

public class OSPAudioSource : MonoBehaviour
{
}
