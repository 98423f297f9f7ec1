/*
 * Keeps integer and string values by key for the running session in one component reached through
 * Instance. Values live only in its two dictionaries: Save methods insert or overwrite, and Get
 * methods fall back to a caller default on a missing key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SessionManager : MonoBehaviour
{
    private static SessionManager instance;
    protected Dictionary<string, int> sessionDataIntergers = new Dictionary<string, int>();
    protected Dictionary<string, string> sessionDataString = new Dictionary<string, string>();

    private SessionManager() { }

    public static SessionManager Instance
    {
        get
        {
            // With no instance yet, a new GameObject named by Name is created; AddComponent runs
            // Awake, which also registers the instance and keeps it across scene loads.
            if (instance == null)
            {

                GameObject instanceContainer = new GameObject(Name);
                instance = instanceContainer.AddComponent<SessionManager>();
            }

            return instance;
        }
    }


    public static string Name
    {
        get { return "SessionManager"; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // A SessionManager placed in a scene replaces any earlier one as the instance here.
        instance = this;
    }

    public void ClearAllSessionData()
    {
        // Replaces both dictionaries instead of clearing them.
        sessionDataIntergers = new Dictionary<string, int>();
        sessionDataString = new Dictionary<string, string>();
    }

    public void SaveInteger(string key, int value)
    {
        if (sessionDataIntergers.ContainsKey(key))
            sessionDataIntergers[key] = value;
        else
            sessionDataIntergers.Add(key, value);

        Debug.Log("Integer Data Count: " + sessionDataIntergers.Count);
    }

    public int GetInteger(string key, int defaultVal = 0)
    {
        int retVal = defaultVal;
        // On a miss, TryGetValue sets retVal to 0, so the else branch returns defaultVal
        // explicitly.
        if (sessionDataIntergers.TryGetValue(key, out retVal))
        {
            return retVal;
        }
        else
        {
            return defaultVal;
        }
    }


    public void SaveString(string key, string value)
    {
        if (sessionDataString.ContainsKey(key))
            sessionDataString[key] = value;
        else
            sessionDataString.Add(key, value);

        Debug.Log("String Data Count: " + sessionDataString.Count);
    }

    public string GetString(string key, string defaultValue)
    {
        string retVal = defaultValue;
        if (sessionDataString.TryGetValue(key, out retVal))
        {
            return retVal;
        }
        else
        {
            return defaultValue;
        }
    }
}
