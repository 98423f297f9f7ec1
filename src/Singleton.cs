/*
 * Gives each MonoBehaviour subclass T one static Instance, found with FindObjectOfType on first
 * read and again in Awake.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T> 
{

	private static T _instance;
		
	protected Singleton(){}

	public static T Instance 
	{
		get 
		{
			if(Singleton<T>._instance == null)
				Singleton<T>._instance = FindObjectOfType<T>();

			return _instance;
		}
	}

	void Awake()
	{
		Singleton<T>._instance = FindObjectOfType<T>();
	}

}
