using UnityEngine;

/// <summary>
/// Base for a manager that must always exist. Instance finds the component in the scene or else
/// instantiates the Resources prefab named by the class's [Prefab] attribute (the global one or
/// Prilatix.SoundClip's); a Persistent prefab is kept across scene loads.
/// </summary>
public abstract class SuperSingleton<T> : MonoBehaviour where T : SuperSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                _instance = CreateFromPrefab();
            }
            return _instance;
        }
    }

    private static T CreateFromPrefab()
    {
        string prefabName = typeof(T).Name;
        bool persistent = false;
        foreach (object attribute in typeof(T).GetCustomAttributes(true))
        {
            PrefabAttribute prefab = attribute as PrefabAttribute;
            if (prefab != null)
            {
                prefabName = prefab.Name;
                persistent = prefab.Persistent;
            }
            Prilatix.SoundClip.PrefabAttribute soundClipPrefab = attribute as Prilatix.SoundClip.PrefabAttribute;
            if (soundClipPrefab != null)
            {
                prefabName = soundClipPrefab.Name;
                persistent = soundClipPrefab.Persistent;
            }
        }

        GameObject prefabObject = Resources.Load<GameObject>(prefabName);
        GameObject created;
        if (prefabObject != null)
        {
            created = (GameObject)Instantiate(prefabObject);
        }
        else
        {
            // No prefab shipped under that name: a bare object carrying the component.
            created = new GameObject(prefabName);
        }

        T component = created.GetComponent<T>();
        if (component == null)
        {
            component = created.AddComponent<T>();
        }
        if (persistent)
        {
            DontDestroyOnLoad(created);
        }
        return component;
    }
}
