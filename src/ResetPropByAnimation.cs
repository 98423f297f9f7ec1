using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a prop back to the pose it had before any animation moved it: Reset waits Delay seconds,
/// or the given delay when it is zero or more, then restores the local position, rotation and
/// scale recorded at Awake.
/// </summary>
public class ResetPropByAnimation : MonoBehaviour
{
    public float Delay;

    private Vector3 _localPosition;
    private Quaternion _localRotation;
    private Vector3 _localScale;

    void Awake()
    {
        _localPosition = transform.localPosition;
        _localRotation = transform.localRotation;
        _localScale = transform.localScale;
    }

    public void Reset(float overrideDelay)
    {
        StartCoroutine(ResetAfter(overrideDelay < 0f ? Delay : overrideDelay));
    }

    private IEnumerator ResetAfter(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        transform.localPosition = _localPosition;
        transform.localRotation = _localRotation;
        transform.localScale = _localScale;
    }
}
