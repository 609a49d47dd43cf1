// Stand-in for NGUI's UIEventListener: the NGUI messages OnClick, OnPress and OnDrag sent to the object call its delegates.
using System;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public BoolDelegate onPress;
    [NonSerialized] public VectorDelegate onDrag;

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    public void OnClick() { if (onClick != null) onClick(gameObject); }
    public void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    public void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}
