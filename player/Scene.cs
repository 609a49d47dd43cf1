// Stand-in for the game's Unity scene: the objects, components and inspector fields that the scripts
// expect to find when they start, built in the order the scene holds them.
using System.Globalization;
using UnityEngine;
using SporeImageEffects;

public static class Scene
{
    /// <summary>Creates the scene objects (inactive while their fields are set), then wakes them as
    /// a loaded scene does. The UI root stays inactive until GameManager.Start turns it on.</summary>
    public static void Build()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        // The persistent root: UI camera and UI root, the gyro object.
        GameObject gameManagerGo = New("GameManager", null);
        GameManager gameManager = gameManagerGo.AddComponent<GameManager>();

        // NGUI's UI root (kMainUICamera = "UIRoot/Camera"), kept far from the 3D scene so that
        // its colliders never stand between the main camera and the coach.
        GameObject uiRoot = New("UIRoot", null);
        uiRoot.layer = 5;
        uiRoot.transform.position = new Vector3(0f, 1000f, 0f);
        uiRoot.AddComponent<UIRoot>();
        Camera uiCamera = Child("Camera", uiRoot.transform).AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;

        // Screens are loaded under ViewManager; their drag colliders sit beside them.
        GameObject viewManagerGo = Child("ViewManager", uiRoot.transform);
        viewManagerGo.AddComponent<ViewManager>().dialogWindowPrefab = Resources.Load<GameObject>("Prefabs/UI/DialogWindow");

        // Toasts, shown while their tween plays: WindLabel shrinks away, TaskFinishLabel slides off.
        GameObject windGo = Child("WindLabelManager", uiRoot.transform);
        windGo.AddComponent<WindLabelManager>();
        GameObject windLabel = Child("WindLabel", windGo.transform);
        windLabel.AddComponent<UILabel>();
        windLabel.transform.localScale = Vector3.zero;
        TweenScale tweenScale = windLabel.AddComponent<TweenScale>();
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.zero;
        tweenScale.duration = 3f;
        tweenScale.enabled = false;
        GameObject taskLabel = Child("TaskFinishLabel", windGo.transform);
        taskLabel.AddComponent<UILabel>();
        taskLabel.transform.localPosition = new Vector3(0f, 700f, 0f);
        TweenPosition tweenPosition = taskLabel.AddComponent<TweenPosition>();
        tweenPosition.from = new Vector3(0f, 400f, 0f);
        tweenPosition.to = new Vector3(0f, 700f, 0f);
        tweenPosition.duration = 3f;
        tweenPosition.enabled = false;

        // Sounds: a music channel and a voice channel (the coach's head brings its own voice source).
        GameObject soundsGo = New("SoundsManager", null);
        SoundsManager sounds = soundsGo.AddComponent<SoundsManager>();
        sounds.musicSource = Child("Music", soundsGo.transform).AddComponent<AudioSource>();
        sounds.musicSource.loop = true;
        sounds.cvSource = Child("Cv", soundsGo.transform).AddComponent<AudioSource>();

        // The coach's root: the character is built under it from the rig, body and head prefabs.
        GameObject characterGo = New("CharacterManager", null);
        characterGo.AddComponent<CharacterManager>();
        ChangeClothesGenerate ccg = characterGo.AddComponent<ChangeClothesGenerate>();
        ccg.bone = Resources.Load<GameObject>("Prefabs/Element/Sport_TPose");
        ccg.body = Resources.Load<GameObject>("Prefabs/Element/Body");
        ccg.head = Resources.Load<GameObject>("Prefabs/Element/Head");
        New("Phone", characterGo.transform); // the phone prop, shown by the interactive exercises

        // The camera rig: CameraLerpChange eases the rig and its child 0 (the dolly, moved along z);
        // the main camera sits on the dolly and turns with the gyro when that setting is on.
        GameObject rig = New("CameraRig", null);
        rig.transform.position = new Vector3(0f, 1.75f, 2f);
        rig.transform.eulerAngles = new Vector3(5f, 0f, 0f);
        CameraLerpChange lerp = rig.AddComponent<CameraLerpChange>();
        lerp.pointPosition = rig.transform.position;
        lerp.pointeulerAngles = new Vector3(5f, 0f, 0f);
        lerp.cameraZ = -2f;
        GameObject dolly = Child("CameraDolly", rig.transform);
        dolly.transform.localPosition = new Vector3(0f, 0f, -2f);
        GameObject mainCamera = Child("Main Camera", dolly.transform);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<ImageEffectGlare>();
        mainCamera.AddComponent<GyroController>().enabled = false; // FirstView and SetView switch it

        // The phone's attitude, read by the gyro-angle exercises.
        GameObject gyro = New("Gyro", null);
        gyro.AddComponent<GyroController>();

        // Colliders that screens find beside them: drag to orbit the camera or turn the coach; off
        // until a screen turns them on.
        DragCollider("RotatColliderCamera", viewManagerGo.transform, rig.transform, 60, 30);
        DragCollider("RotatColliderCha", viewManagerGo.transform, characterGo.transform, 0, 0);

        GameObject readStreamingAssets = New("ReadStreamingAssets", null);
        readStreamingAssets.AddComponent<ReadStreamingAssets>();
        GameObject advert = New("Advert", null);
        advert.AddComponent<Advert>();
        GameObject debugManager = New("DebugManager", null);
        debugManager.AddComponent<DebugManager>();

        gameManager.uiCamera = uiCamera;
        gameManager.uiRoot = uiRoot;
        gameManager.Gyro = gyro;

        // Scene load: every root but the UI root wakes, in scene order.
        foreach (GameObject go in new[] { gameManagerGo, soundsGo, characterGo, rig, gyro, readStreamingAssets, advert, debugManager })
            go.SetActive(true);
    }

    // An object created inactive, so that its components wake only once their fields are set.
    static GameObject New(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // A child that is active in itself (it wakes with its parent).
    static GameObject Child(string name, Transform parent)
    {
        GameObject go = New(name, parent);
        go.SetActive(true);
        return go;
    }

    static void DragCollider(string name, Transform parent, Transform target, int upLimit, int downLimit)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<BoxCollider>().enabled = false;
        DragRotate drag = go.AddComponent<DragRotate>();
        drag.RotateT = target;
        drag.UpLimit = upLimit;
        drag.DowmLimit = downLimit;
        drag.direction = 1;
    }
}
