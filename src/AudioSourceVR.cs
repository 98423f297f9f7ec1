/*
 * Empty subclass that gives OSPAudioSource its own component type without adding any behaviour.
 */
using UnityEngine;




public class AudioSourceVR : OSPAudioSource
{

}
