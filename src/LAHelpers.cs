/*
 * Static helpers for CSV line splitting, delayed callbacks, prefab instantiation under a parent,
 * hierarchy path strings, int-based enum flag tests, null-checked event raising, one-shot
 * positional audio and clamped linear remapping. Delayed calls run as coroutines on a host
 * MonoBehaviour. An explicit `from` always wins; otherwise the host is the extension target or
 * LevelScript.Instance, with SoundManager.Instance as a last resort only in the plain overload.
 * The coroutine bodies wait with WaitForSeconds before invoking the action.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections;
using UnityEngine;

public static class LAHelpers
{

    /// <summary>
    /// With ExplicitCapture only the named group x is captured, so Groups[1] is x, the field's
    /// text.
    /// </summary>
    static Func<Match, string> csvFieldValue = m => m.Groups[1].Value;
    public static string[] ParseCsvLine(string line)
    {
        // Three alternatives: an empty field (lookahead at a comma or line break), a double-quoted
        // field captured without its outer quotes (doubled quotes stay doubled), or a run of
        // non-comma, non-newline characters; a trailing comma is consumed. `a,,"b,c"` yields "a",
        // "", "b,c". An empty field after a final comma matches nothing and is dropped.
        return Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture)
                    .Cast<Match>()
                    .Select(csvFieldValue)
                    .ToArray();
    }

    public static void ExecuteIn(float d, Action action, MonoBehaviour from = null)
    {
        // Host order: explicit `from`, then LevelScript.Instance if it exists, then
        // SoundManager.Instance.
        if (from != null)
        {
            from.StartCoroutine(executeIn(d, action));
        }
        else if (LevelScript.Instance)
        {
            LevelScript.Instance.StartCoroutine(executeIn(d, action));
        }
        else
        {
            SoundManager.Instance.StartCoroutine(executeIn(d, action));
        }
    }

    public static void ExecuteIn<T>(float d, Action<T> action, T p, MonoBehaviour from = null)
    {
        if (from != null)
        {
            from.StartCoroutine(executeIn<T>(d, action, p));
        }
        else
        {
            // Unlike the plain overload, the only fallback host here is LevelScript.Instance.
            LevelScript.Instance.StartCoroutine(executeIn<T>(d, action, p));
        }
    }
    public static void ExecuteIn(this MonoBehaviour obj, float d, Action action, MonoBehaviour from = null)
    {
        if (from != null)
        {
            from.StartCoroutine(executeIn(d, action));
        }
        else if (obj.enabled && obj.gameObject.activeInHierarchy)
        {
            obj.StartCoroutine(executeIn(d, action));
        }
        else
        {
            LevelScript.Instance.StartCoroutine(executeIn(d, action));
        }
    }

    static IEnumerator executeIn(float f, System.Action action)
    {
        // WaitForSeconds is scaled by Time.timeScale, and the action never runs if the host stops
        // its coroutines first.
        yield return new WaitForSeconds(f);
        action();
    }

    public static T Instantiate<T>(this UnityEngine.Object obj, T prefab, GameObject parent, Vector3 localPosition = default(Vector3)) where T : MonoBehaviour
    {
        T reference = GameObject.Instantiate(prefab) as T;
        // Local position, rotation and scale are reset after parenting, so the clone sits at
        // localPosition under parent whatever the prefab's own transform.
        reference.transform.SetParent(parent.transform);
        reference.transform.localPosition = localPosition;
        reference.transform.localRotation = Quaternion.identity;
        reference.transform.localScale = Vector3.one;
        return reference;
    }

    public static GameObject Instantiate(this UnityEngine.Object obj, GameObject prefab, GameObject parent, Vector3 localPosition, Vector3 localScale)
    {
        GameObject reference = GameObject.Instantiate(prefab) as GameObject;
        // This overload assigns transform.parent and applies the given local scale instead of
        // forcing Vector3.one.
        reference.transform.parent = parent.transform;
        reference.transform.localPosition = localPosition;
        reference.transform.localRotation = Quaternion.identity;
        reference.transform.localScale = localScale;
        return reference;
    }

    static IEnumerator executeIn<T>(float f, Action<T> action, T p)
    {
        yield return new WaitForSeconds(f);
        action(p);
    }

    public static string GetGameObjectPath(this GameObject obj)
    {
        // Walks up from the leaf, prefixing each ancestor: "Hand" under "Arm" under root "Body"
        // gives "/Body/Arm/Hand".
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }

    public static T FindObjectOfType<T>() where T : class
    {
        return GameObject.FindObjectOfType(typeof(T)) as T;
    }

    public static bool WinningOutcome(this ChallengeOutcome challengeOutcome)
    {
        // Every outcome other than PLAYER_LOSS counts as a win.
        return !(challengeOutcome == ChallengeOutcome.PLAYER_LOSS);
    }

    public static bool Contains<T>(this T keys, T flag)
    {
        int value = Convert.ToInt32(keys);
        int bits = Convert.ToInt32(flag);
        // True only when every bit of flag is set in keys: 0b0110 contains 0b0100, not 0b0101; a
        // zero flag is always contained.
        return (value & bits) == bits;
    }

    public static void AddFlagToEnum<T>(ref T appendTo, T toAppend)
    {
        int value = Convert.ToInt32(appendTo);
        int bits = Convert.ToInt32(toAppend);
        // The OR result is boxed as an int and unboxed to T, which suits int-backed enums.
        appendTo = (T)((object)(bits | value));
    }

    public static void Fire<T>(this EventHandler<LAHelpers.EventArgs<T>> handler, object sender, T payload)
    {
        // The handler is null when nothing has subscribed.
        if (handler != null)
        {
            handler(sender, new LAHelpers.EventArgs<T>(payload));
        }
    }

    public static void Fire<A,  B>(this EventHandler<LAHelpers.EventArgs<A, B>> handler, object sender, A payload, B payloudB)
    {
        if (handler != null)
        {
            handler(sender, new LAHelpers.EventArgs<A, B>(payload, payloudB));
        }
    }

    public class EventArgs<A> : EventArgs
    {
        public EventArgs(A payload)
        {
            this.Payload = payload;
        }
        public A Payload { get; private set; }
    }

    public class EventArgs<A, B> : EventArgs
    {
        public EventArgs(A payload, B payloud)
        {
            this.PayloadA = payload;
            this.PayloadB = payloud;
        }
        public A PayloadA { get; private set; }
        public B PayloadB { get; private set; }
    }

    public static AudioSource PlayClipAtPoint(this AudioSource source, AudioClip clip, Vector3 point, float volume)
    {
        GameObject gameObject = new GameObject("TempAudio");
        gameObject.transform.position = point;
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.Play();
        // The temporary object is destroyed after clip.length seconds, once the clip has played
        // through at normal pitch.
        GameObject.Destroy(gameObject, clip.length);
        return audioSource;
    }

    public static float RemapClamped(float value, float from1, float to1, float from2, float to2)
    {
        if (value > to1)
        {
            value = to1;
        }
        if (value < from1)
        {
            value = from1;
        }
        // Clamps into [from1, to1], then maps linearly: with 0..10 onto 0..100, 5 gives 50 and 15
        // clamps to 10, giving 100. Assumes from1 < to1.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
