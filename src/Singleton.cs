/*
 * Lazy holder that creates one T with its parameterless constructor on first access; New replaces
 * it with a fresh instance.
 */
using UnityEngine;


public class Singleton<T> where T :new()
{
	protected static T mInstance;
	public static T instance{
		get{
			if (Singleton<T>.mInstance == null)
				Singleton<T>.mInstance = new T ();
			return Singleton<T>.mInstance;
		}
	}
	public static void New(){
		Singleton<T>.mInstance = new T ();
	}
}
