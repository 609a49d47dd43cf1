/*
 * Scene-persistent singleton that caches one view instance per ViewType, loading each prefab from
 * the path in ViewDefine. It tracks the current view plus a stack of earlier view types for going
 * back. ShowView and HideViewBindParent hide the current view and its parent chain before showing
 * the new one. ShowChildView keeps the current view visible as a parent behind the new one.
 * PreLoadView loads a view in the background so a later GetView finds it cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last ViewManager to wake is the one returned.
    /// </summary>
    private static ViewManager m_instance;
    public static ViewManager instance
    {
        get { return m_instance; }
    }
    private Dictionary<ViewType, ViewBase> m_typeViewDic = new Dictionary<ViewType, ViewBase>();

    private Stack<ViewType> m_viewStack = new Stack<ViewType>();

    private ViewBase m_curView;
    public ViewBase curView
    {
        get { return m_curView; }
    }

    public GameObject dialogWindowPrefab;
        
    private void Awake()
    {
        m_instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Creates the dialog window once, inactive and under the manager.
        GameObject go = GameObject.Instantiate<GameObject>(dialogWindowPrefab);
        go.SetActive(false);
        go.transform.SetParent(transform);
        TransformUtilty.Reset(go.transform);
    }

    public void PushViewType(ViewType viewType)
    {
        m_viewStack.Push(viewType);
    }

    public void ClearViewStack()
    {
        m_viewStack.Clear();
    }

    public ViewBase ShowView(ViewType viewType, params object[] args)
    {
        // The new view is fetched before hiding so HideView can spare it when it is a parent of
        // the current view.
        ViewBase view = GetView(viewType);
        if (m_curView != null)
        {
            HideView(m_curView, view);
        }
        if (m_curView != null)
        {
            // Pushing the type of the view being left lets ShowLastView return to it.
            m_viewStack.Push(m_curView.viewType);
        }
        m_curView = view;
        view.BeginShowView(args);
        if (view.attachViewType != ViewType.INVALID)
        {
            ShowAttachView(view, args);
        }

        return view;
    }

    private ViewBase ShowAttachView(ViewBase view, params object[] args)
    {
        ViewType attachViewType = view.attachViewType;
        // The attached view is stored on its owner so the owner's HideView hides it as well.
        view.attachView = GetView(attachViewType);

        view.attachView.BeginShowView(args);
        return view.attachView;
    }

    private void HideView(ViewBase view, ViewBase newView)
    {
        // Walks up the parent chain and hides the oldest ancestor first; for C child of B child of
        // A with new view D, A is hidden, then B, then C, and the repeated hides on A and B stop
        // at the mIsHided guard after unbinding.
        if (view.parentView != null && view.parentView != view && view.parentView != newView)
        {
            HideView(view.parentView, newView);
            view.parentView.HideView(null);
        }
        view.HideView(null);
    }

    public ViewBase ShowChildView(ViewType viewType, params object[] args)
    {
        ViewBase view = GetView(viewType);
        // Puts the child 300 units below the current view's local z.
        TransformUtilty.SetPosZ(view.transform, m_curView.transform.localPosition.z - 300f);
        // The parent's type is pushed even though it stays visible.
        m_viewStack.Push(m_curView.viewType);
        var parentView = m_curView;
        m_curView = view;
        view.BeginShowViewAsChildView(parentView, args);
        if (view.attachViewType != ViewType.INVALID)
        {
            ShowAttachView(view, args);
        }
        return view;
    }

    /// <summary>
    /// 显示上一个界面。当界面关闭时是通过调用这个函数显示上一个界面的
    /// </summary>
    public ViewBase ShowLastView(params object[] args)
    {
        // An empty stack returns null and leaves the current view as it is.
        if (m_viewStack.Count == 0)
            return null;
        ViewBase lastView = ShowView(m_viewStack.Pop(), args);
        // ShowView pushed the view being left, and this pop removes it: with stack [A] and B
        // current, the result is A current and an empty stack.
        m_viewStack.Pop();
        return lastView;
    }

    /// <summary>
    /// 显示界面并绑定父界面到栈上，父界面会在这个界面返回时移除出栈，使用这个接口是为了不退栈
    /// </summary>
    public ViewBase HideViewBindParent(ViewType viewType, params object[] args)
    {
        // Same flow as ShowView except that BindView is used, so the diamond listener is not
        // registered.
        ViewBase view = GetView(viewType);
        if (m_curView != null)
        {
            HideView(m_curView, view);
        }
        if (m_curView != null)
        {
            m_viewStack.Push(m_curView.viewType);
        }
        m_curView = view;
        view.BindView(args);
        if (view.attachViewType != ViewType.INVALID)
        {
            ShowAttachView(view, args);
        }

        return view;

    }

    private ViewBase GetView(ViewType viewType)
    {
        ViewBase view;
        // Loads synchronously on first use and caches the instance, so later calls reuse it.
        if (!m_typeViewDic.TryGetValue(viewType, out view))
        {
            view = LoadView(viewType);
            m_typeViewDic.Add(viewType, view);
        }
        return view;
    }
    private ViewBase LoadView(ViewType viewType)
    {
        ViewBase view = Singleton<ResourcesManager>.instance.InstantiateGameObject(GetViewResPathByViewType(viewType)).GetComponent<ViewBase>();
        view.transform.SetParent(transform);
        TransformUtilty.Reset(view.transform);
        return view;
    }
    public void DestoryView(ViewType viewType)
    {
        ViewBase view;
        if (m_typeViewDic.TryGetValue(viewType, out view))
        {
            // Dropping the cache entry makes the next GetView load a fresh instance.
            m_typeViewDic.Remove(viewType);
            Destroy(view.gameObject);
        }
    }
    public IEnumerator PreLoadView(ViewType viewType)
    {
        ViewBase view;
        // Types already cached are skipped, also when the type got cached while the load was
        // pending.
        if (m_typeViewDic.TryGetValue(viewType, out view))
            yield break;

        yield return StartCoroutine(Singleton<ResourcesManager>.instance.AsyncLoad(GetViewResPathByViewType(viewType), (UnityEngine.Object obj) =>
        {
            // Checked again because a synchronous GetView may have cached this type while the load
            // was pending.
            if (m_typeViewDic.ContainsKey(viewType))
                return;
            view = Singleton<ResourcesManager>.instance.InstantiateObject(obj as GameObject).GetComponent<ViewBase>();
            view.name = obj.name;
            view.transform.SetParent(transform);
            TransformUtilty.Reset(view.transform);
            // Activating once lets Unity run Awake, which caches panels, before the view is left
            // hidden.
            view.gameObject.SetActive(true);
            view.gameObject.SetActive(false);
            m_typeViewDic.Add(viewType, view);
        }));
    }

    private string GetViewResPathByViewType(ViewType viewType)
    {
        
        return ViewDefine.s_viewPrefabPathDic[viewType];
    }
}
