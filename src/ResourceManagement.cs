/*
 * Thin wrapper over Unity's Resources API: synchronous loads that log when nothing is found, a
 * polling coroutine for async loads, and helpers that instantiate loaded assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ResObjHolder
{
	public Object   obj;                                      
}
public class ResourcesManager  : Singleton<ResourcesManager>
{
    public delegate void OnAyncLoadFinished( Object obj );
    /// <summary>
    /// This class is not a MonoBehaviour, so a caller must run this through StartCoroutine. It
    /// checks the request once per frame, then passes the asset, which may be null, to cb.
    /// </summary>
    public IEnumerator AsyncLoad(string path, OnAyncLoadFinished cb)
    {
        ResourceRequest request = Resources.LoadAsync(path);

        while (!request.isDone)
        {
            yield return 0;
        }

        if (cb != null)
        {
            cb( request.asset);
        }

    }

    public Object Load( string path )
    {
		Object obj = Resources.Load (path);
		// Returns null after logging; the generic Load<T> logs a warning here instead of an error.
		if (obj == null) {
			Debug.LogError (string.Format ("资源为null {0}", path));
		}
        return obj;
    }
    public Object Load(string path, System.Type type )
    {
		Object obj =  Resources.Load(path, type);
		if (obj == null) {
			Debug.LogError (string.Format ("资源为null {0} {1}",type, path));
		}
		return obj;
    }

	public T Load<T>(string path) where T : UnityEngine.Object
	{
		T obj =  Resources.Load<T>( path ) ;
		if( obj == null )
		{
			Debug.LogWarning(string.Format("资源为null {0} {1}",typeof(T),path));
		}

		return obj;
	}

	public GameObject InstantiateGameObject(string path)
	{
		// Names the clone after the file part of the path, so UI/Main yields Main rather than
		// Main(Clone). A non-GameObject asset leaves obj null, so the rename throws.
		var obj = Object.Instantiate(Load( path)) as GameObject;
		string name = Path.GetFileNameWithoutExtension(path);
		obj.name = name;
		return obj;
	} 
    public T InstantiateObject<T>(string path) where T : UnityEngine.Object
    {
        return InstantiateObject(Load<T>(path));
    }
    public T InstantiateObject<T>(T  obj) where T : UnityEngine.Object
    {
        return Object.Instantiate(obj) as T;
    }
}
