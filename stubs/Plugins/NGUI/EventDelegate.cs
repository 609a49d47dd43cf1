// Stand-in for NGUI's EventDelegate: a callback, or a target component and method name (set in a prefab), run on an event.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>Component whose method <see cref="methodName"/> (no parameters, any visibility) is run.</summary>
    public MonoBehaviour target;
    public string methodName;

    [NonSerialized] private Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        MethodInfo m = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null) Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
        else m.Invoke(target, null);
    }

    /// <summary>Runs every delegate of the list; a delegate may change the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
            if (d != null) d.Execute();
    }

    /// <summary>Replaces the list's delegates with the one callback.</summary>
    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        if (call != null) list.Add(new EventDelegate(call));
    }
}
