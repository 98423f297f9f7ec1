using UnityEngine;

/// <summary>
/// Base for a component that has one instance per scene. Instance is looked up on first use,
/// subclasses and inactive objects included, and looked up again once the cached object is
/// destroyed. SetInstance registers an instance explicitly; Initialize only makes sure one is found.
/// </summary>
public abstract class InstancedMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed object compares equal to null, so a new scene's instance is found again.
            if (_instance == null)
            {
                _instance = Find();
            }
            return _instance;
        }
    }

    public static void SetInstance(T instance)
    {
        _instance = instance;
    }

    public static void Initialize()
    {
        if (_instance == null)
        {
            _instance = Find();
        }
    }

    private static T Find()
    {
        // Active objects first; most subclasses never register themselves, and some are still
        // inactive when first asked for, so inactive ones are searched next.
        T found = FindObjectOfType<T>();
        if (found == null)
        {
            foreach (T candidate in Resources.FindObjectsOfTypeAll<T>())
            {
                if (candidate != null)
                {
                    return candidate;
                }
            }
        }
        return found;
    }
}
