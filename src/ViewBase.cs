/*
 * Base behaviour for NGUI screens: it turns the GameObject on and off, plays an optional tween
 * with a sound, and calls virtual hooks that bind and unbind UI listeners. Awake caches every
 * child UIPanel, and the panel property and AddAllPanelDepth work on that cache to keep a child
 * view drawn above its parent. BeginShowView, BeginShowViewAsChildView and BindView each clear
 * mIsHided and show the view. HideView then hides it once, together with any attached view. Only
 * BeginShowView subscribes to diamond refresh notifications, and HideView removes that listener.
 */
using UnityEngine;

public abstract class ViewBase : MonoBehaviour
{
    /// <summary>
    /// Found in Awake as the child named "DiamondLabel" and may stay null, in which case
    /// RefreshDiamondLabel leaves it alone.
    /// </summary>
    private UILabel DiamondLabel;

    public abstract ViewType viewType
    {
        get;
    }

    private ViewBase m_parentView;
    public ViewBase parentView
    {
        get { return m_parentView; }
        set { m_parentView = value; }
    }

    private UIPanel[] m_panels;
    /// <summary>
    /// Returns the cached child panel with the highest depth, or null if there are none; the strict
    /// comparison keeps the first of equal depths, so depths 3, 5, 5 give the first 5.
    /// </summary>
    public UIPanel panel
    {
        get
        {
            UIPanel uiPanel = null;
            // Fills the cache lazily in case this runs before Awake.
            if (m_panels == null)
            {
                m_panels = transform.GetComponentsInChildren<UIPanel>(true);
            }
            foreach (var item in m_panels)
            {
                if (uiPanel == null)
                {
                    uiPanel = item;
                }
                else
                {
                    if (uiPanel.depth < item.depth)
                    {
                        uiPanel = item;
                    }
                }
            }

            return uiPanel;
        }
    }

    /// <summary>
    /// When not INVALID, ViewManager shows a view of this type after this one and stores it in
    /// attachView, and HideView later hides it.
    /// </summary>
    public ViewType attachViewType;
    private ViewBase m_attachView;
    public ViewBase attachView
    {
        get { return m_attachView; }
        set { m_attachView = value; }
    }

    public UITweener tween;

    /// <summary>
    /// Shifts every cached panel, which also raises the depth that panel returns by the same
    /// offset; it reads m_panels directly, so Awake or the panel getter must have filled it first.
    /// </summary>
    public void AddAllPanelDepth(int offset)
    {
        foreach (var item in m_panels)
        {
            item.depth += offset;
        }
    }

    protected virtual void Awake()
    {
        // includeInactive is true, so panels under children that are inactive at Awake are also
        // cached.
        m_panels = transform.GetComponentsInChildren<UIPanel>(true);
        Transform diamondlabelTans = Utility.FindChild(gameObject, "DiamondLabel");
        if (diamondlabelTans != null)
        {
            DiamondLabel = diamondlabelTans.GetComponent<UILabel>();
        }
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
        this.StopAllCoroutines();
    }

    protected virtual void BindUIEventListeners()
    {

    }

    protected virtual void UnbindUIEventListeners()
    {

    }

    /// <summary>
    /// Set by HideView so repeated hides do nothing past unbinding; every show method clears it.
    /// </summary>
    protected bool mIsHided;
    public virtual void BeginShowView(object[] args)
    {
        mIsHided = false;
        gameObject.SetActive(true);
        PlayShowAnim();
        BindUIEventListeners();
        // Removed again in HideView; the immediate refresh makes the label current before any
        // notification arrives.
        Notification.AddListener(NotificationType.Diamond, (int)DiamondEvent.Refresh, RefreshDiamondLabel, false);
        RefreshDiamondLabel();
    }

    public virtual void BeginShowViewAsChildView(ViewBase parentView, object[] args)
    {
        m_parentView = parentView;
        // The parent stays visible underneath but stops taking input while this child is on top.
        m_parentView.UnbindUIEventListeners();

        // Each pass adds 1 to every panel and the getters are read again, so a parent top depth of
        // 10 and a child top depth of 7 take four passes and end at 11.
        while (parentView.panel.depth >= panel.depth)          // 如果父窗口的深度大于子窗口，则调整子窗口深度确保子窗口在最前
        {
            AddAllPanelDepth(1);
        }

        mIsHided = false;
        gameObject.SetActive(true);
        PlayShowAnim();
        BindUIEventListeners();
    }

    public virtual void HideView(object[] args)
    {
        // Unbinding happens before the guard, so it runs on every call even when the view is
        // already hidden.
        UnbindUIEventListeners();

        if (mIsHided)   // 当界面被其他界面遮挡时要隐藏多次，避免多次调用
            return;
        mIsHided = true;

        // With a hide tween OnPlayHideAnimEnd deactivates the object later; the attached view and
        // the diamond listener go now either way.
        if (!PlayHideAnim())    // 如果有关闭动画，等关闭动画播放完毕才关闭界面。没有关闭动画，直接关闭
            gameObject.SetActive(false);
        // Clearing the reference makes the next show fetch the attached view again from
        // ViewManager.
        HideAttachView();
        Notification.RemoveListener(NotificationType.Diamond, (int)DiamondEvent.Refresh, RefreshDiamondLabel);
    }
    /// <summary>
    /// 播放按钮音效
    /// </summary>
    protected void PlayBtnClickSound()
    {
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "ButtonClick");

    }
    /// <summary>
    /// 播放动画
    /// </summary>

    protected virtual void PlayShowAnim()
    {
        if (tween == null)
            return;
        tween.PlayForward();
        // NGUI's SetOnFinished replaces the previous callback, so only the end handler for the
        // latest direction runs.
        tween.SetOnFinished(OnPlayShowAnimEnd);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "standard_pop_up_swoosh");
    }
    /// <summary>
    /// 隐藏动画
    /// </summary>
    protected virtual bool PlayHideAnim()
    {
        // Returning false tells HideView to deactivate the object at once.
        if (tween == null)
            return false;
        tween.PlayReverse();
        tween.SetOnFinished(OnPlayHideAnimEnd);
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlaySound, "standard_pop_up_swoosh_out");
        return true;
    }

    protected virtual void OnPlayShowAnimEnd()
    {

    }

    protected virtual void OnPlayHideAnimEnd()
    {
        // Runs when the reverse tween ends and finishes the hide that HideView deferred.
        gameObject.SetActive(false);
    }

    private void HideAttachView()
    {
        if (m_attachView != null)
        {
            m_attachView.HideView(null);
            m_attachView = null;
        }
    }

    protected void PushGuideTrigger(GameObject go)
    {
    }

    /// <summary>
    /// Builds a slash path from this view's own name down to go; a button "Btn" under "Grid" under
    /// the view "Shop" gives "Shop/Grid/Btn", and go must sit below this view's transform.
    /// </summary>
    private string GetBtnPath(GameObject go)
    {
        string path = go.name;
        Transform parent = go.transform.parent;
        path = string.Format("{0}/{1}", parent.name, path);
        while (parent != transform)
        {
            parent = parent.parent;
            path = string.Format("{0}/{1}", parent.name, path);
        }

        return path;
    }
    /// <summary>
    /// Shows like BeginShowView but does not subscribe to diamond refreshes or refresh the label.
    /// </summary>
    public virtual void BindView(object[] args)
    {
        mIsHided = false;
        gameObject.SetActive(true);
        PlayShowAnim();
        BindUIEventListeners();
    }
    protected virtual void RefreshDiamondLabel()
    {
        ViewCommonElement.RefreshDiamondLabel(DiamondLabel);
    }
}
