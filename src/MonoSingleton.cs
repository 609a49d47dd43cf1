using UnityEngine;

/// <summary>
/// MonoBehaviour counterpart of Singleton: instance is the one in the scene, or a new object carrying it,
/// so it is never null.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T mInstance;
    public static T instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }
            if (mInstance == null)
            {
                mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInstance;
        }
    }
}
