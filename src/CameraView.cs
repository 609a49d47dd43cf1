/*
 * Shows a camera-angle screen and hands drag rotation to a separate camera object once the camera
 * has moved. Showing the view plays the front background music, subscribes RotateOn to the camera
 * change-finished notification and starts a lerp through CameraLerpChange. When that notification
 * arrives, RotateOn enables DragRotate on the sibling RotatColliderCamera and unsubscribes itself.
 * Hiding the view disables dragging and drops the subscription. The return button goes back to
 * MainView.
 */
using UnityEngine;

/// <summary>
/// 相机视角界面
/// </summary>
public class CameraView : ViewBase
{
    public GameObject RetrunBtn;

    GameObject RotatColliderCamera;
    #region 重写
    /// <summary>
    /// 重写界面类型
    /// </summary>
    public override ViewType viewType { get { return ViewType.CameraView; } }
    #endregion

    #region 初始化
    /// <summary>
    /// 唤醒
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Transform.Find returns null when no child has this name, so a missing sibling fails here
        // in Awake with a NullReferenceException.
        RotatColliderCamera = transform.parent.Find("RotatColliderCamera").gameObject;
    }
    protected override void Start()
    {
        base.Start();
    }
    #endregion

    private void RotateOn()
    {
        // GetComponent runs on every call, so the DragRotate component must stay on
        // RotatColliderCamera for as long as the view can be shown.
        RotatColliderCamera.GetComponent<DragRotate>().ActiveOrStopDrag(true);
        // Unsubscribing inside the handler lets rotation be enabled at most once per
        // BeginShowView.
        Notification.RemoveListener(NotificationType.Camera, (int)CameraEvent.ChangeFinish, RotateOn);
    }

    #region 公共方法
    /// <summary>
    /// 开始显示界面
    /// </summary>
    /// <param name="args"></param>
    public override void BeginShowView(params object[] args)
    {
        base.BeginShowView(args);
        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, GlobalDefine.kMusic_front_bgm);
        // The listener is added before the lerp is started.
        Notification.AddListener(NotificationType.Camera, (int)CameraEvent.ChangeFinish, RotateOn, false);

        CameraLerpChange.instance.Change(0f, 1.65f, 0f, 5f, 180, 0, -2.66f);
    }

    public override void HideView(params object[] args)
    {
        base.HideView(args);
        // Dragging is turned off before the listener is removed.
        RotatColliderCamera.GetComponent<DragRotate>().ActiveOrStopDrag(false);
        // This also covers hiding before the lerp has finished; without it a later finish
        // notification would enable dragging on a hidden view.
        Notification.RemoveListener(NotificationType.Camera, (int)CameraEvent.ChangeFinish, RotateOn);
    }

    #endregion

    #region UI事件监听
    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(RetrunBtn).onClick = OnRetrunBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        // Clearing onClick detaches OnRetrunBtn, so the return button does nothing while the
        // listeners are unbound.
        UIEventListener.Get(RetrunBtn).onClick = null;
    }

    private void OnRetrunBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.MainView);
    }
    #endregion
}
