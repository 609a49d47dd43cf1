/*
 * Settings screen that keeps six groups of toggle buttons (graphics, music, sound, Cv, character,
 * camera) in step with PlayerPrefs. Each group saves the list position of its chosen toggle as an
 * integer preference. When the view is shown, each group's stored position is read and that
 * toggle's SetViewToggle.OnClick refreshes its look. Clicking a toggle saves its position,
 * refreshes the same way, then applies the choice to audio, a camera effect, the character or the
 * camera. The return button goes back to the main view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetView : ViewBase
{
    private GameObject ReturnBtn;

    /// <summary>
    /// List order matters: a toggle's index in its list is the value saved to PlayerPrefs and read
    /// back later.
    /// </summary>
    public List<GameObject> GraphicsToggleList;

    /// <summary>
    /// In the three volume lists, the handlers turn a toggle's index into a volume of index / 3.
    /// </summary>
    public List<GameObject> BgmToggleList;
    public List<GameObject> SoundToggleList;
    public List<GameObject> CvToggleList;

    public List<GameObject> CharacterToggleList;
    public List<GameObject> CameraToggleList;

    public override ViewType viewType
    {
        get { return ViewType.SetView; }
    }

    protected override void Awake()
    {
        base.Awake();

        ReturnBtn = Utility.FindChild(gameObject,"ReturnBtn").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(params object[] args)
    {
        base.BeginShowView(args);

        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(0.75f, 1.65f, 0, 5, 160, 0, -2.66f);

        CharacterManager.instance.PlayAnimator("Set");

        // Each stored index picks the toggle to mark. The defaults apply when nothing is stored
        // yet: graphics 0, volumes 3, character 1, camera 0. A stored value outside a list's range
        // would throw here. Only the toggle's own OnClick runs, not the handlers below, so no
        // volume or effect is applied here.
        GraphicsToggleList[PlayerPrefs.GetInt("Graphics", 0)].GetComponent<SetViewToggle>().OnClick();
        BgmToggleList[PlayerPrefs.GetInt("MusicVolume", 3)].GetComponent<SetViewToggle>().OnClick();
        SoundToggleList[PlayerPrefs.GetInt("SoundVolume", 3)].GetComponent<SetViewToggle>().OnClick();
        CvToggleList[PlayerPrefs.GetInt("CvVolume", 3)].GetComponent<SetViewToggle>().OnClick();
        CharacterToggleList[PlayerPrefs.GetInt("Character", 1)].GetComponent<SetViewToggle>().OnClick();
        CameraToggleList[PlayerPrefs.GetInt("Camera", 0)].GetComponent<SetViewToggle>().OnClick();
    }

    public override void HideView(params object[] args)
    {
        base.HideView(args);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();

        // All toggles in a group share one handler, which tells them apart by the clicked object's
        // index in the list.
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;

        for (int i = 0; i < GraphicsToggleList.Count; i++)
        {
            UIEventListener.Get(GraphicsToggleList[i]).onClick = OnGraphicsToggle;
        }
        for (int i = 0; i < BgmToggleList.Count; i++)
        {
            UIEventListener.Get(BgmToggleList[i]).onClick = OnBgmToggle;
        }
        for (int i = 0; i < SoundToggleList.Count; i++)
        {
            UIEventListener.Get(SoundToggleList[i]).onClick = OnSoundToggle;
        }
        for (int i = 0; i < CvToggleList.Count; i++)
        {
            UIEventListener.Get(CvToggleList[i]).onClick = OnCvToggle;
        }
        for (int i = 0; i < CharacterToggleList.Count; i++)
        {
            UIEventListener.Get(CharacterToggleList[i]).onClick = OnCharacterToggle;
        }
        for (int i = 0; i < CameraToggleList.Count; i++)
        {
            UIEventListener.Get(CameraToggleList[i]).onClick = OnCameraToggle;
        }
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();

        // Mirrors the bind method so that no handler runs while the view is unbound.
        UIEventListener.Get(ReturnBtn).onClick = null;

        for (int i = 0; i < GraphicsToggleList.Count; i++)
        {
            UIEventListener.Get(GraphicsToggleList[i]).onClick = null;
        }
        for (int i = 0; i < BgmToggleList.Count; i++)
        {
            UIEventListener.Get(BgmToggleList[i]).onClick = null;
        }
        for (int i = 0; i < SoundToggleList.Count; i++)
        {
            UIEventListener.Get(SoundToggleList[i]).onClick = null;
        }
        for (int i = 0; i < CvToggleList.Count; i++)
        {
            UIEventListener.Get(CvToggleList[i]).onClick = null;
        }
        for (int i = 0; i < CharacterToggleList.Count; i++)
        {
            UIEventListener.Get(CharacterToggleList[i]).onClick = null;
        }
        for (int i = 0; i < CameraToggleList.Count; i++)
        {
            UIEventListener.Get(CameraToggleList[i]).onClick = null;
        }
    }

    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();

        ViewManager.instance.ShowView(ViewType.MainView);
    }

    private void OnGraphicsToggle(GameObject go)
    {
        PlayBtnClickSound();

        // The handler is bound only to members of this list, so IndexOf finds a valid position for
        // the clicked toggle.
        int value = GraphicsToggleList.IndexOf(go);

        PlayerPrefs.SetInt("Graphics", value);

        // Reads back the value just written, so this marks the clicked toggle.
        GraphicsToggleList[PlayerPrefs.GetInt("Graphics", 0)].GetComponent<SetViewToggle>().OnClick();

        // The glare effect on the main camera is on only when index 1 is chosen.
        Camera.main.GetComponent<SporeImageEffects.ImageEffectGlare>().enabled = value == 1;
    }

    private void OnBgmToggle(GameObject go)
    {
        PlayBtnClickSound();

        int value = BgmToggleList.IndexOf(go);

        PlayerPrefs.SetInt("MusicVolume", value);

        BgmToggleList[PlayerPrefs.GetInt("MusicVolume", 3)].GetComponent<SetViewToggle>().OnClick();

        // Maps the toggle index to a volume from 0 to 1: index 2 gives 2 / 3.0 ≈ 0.67 and index 3
        // gives 1.0. Dividing by a float keeps the fraction, where integer division would give 0
        // for every index below 3.
        Notification.Push<float>(NotificationType.Sounds, SoundsEvent.SetMusicVolume, value / 3.0f);
    }

    private void OnSoundToggle(GameObject go)
    {
        PlayBtnClickSound();

        int value = SoundToggleList.IndexOf(go);

        PlayerPrefs.SetInt("SoundVolume", value);

        SoundToggleList[PlayerPrefs.GetInt("SoundVolume", 3)].GetComponent<SetViewToggle>().OnClick();

        // Same index-to-volume mapping as music, sent as the sound volume event.
        Notification.Push<float>(NotificationType.Sounds, SoundsEvent.SetSoundVolume, value / 3.0f);
    }

    private void OnCvToggle(GameObject go)
    {
        PlayBtnClickSound();

        int value = CvToggleList.IndexOf(go);

        PlayerPrefs.SetInt("CvVolume", value);

        CvToggleList[PlayerPrefs.GetInt("CvVolume", 3)].GetComponent<SetViewToggle>().OnClick();

        Notification.Push<float>(NotificationType.Sounds, SoundsEvent.SetCvVolume, value / 3.0f);
    }

    private void OnCharacterToggle(GameObject go)
    {
        PlayBtnClickSound();

        int value = CharacterToggleList.IndexOf(go);

        PlayerPrefs.SetInt("Character", value);

        CharacterToggleList[PlayerPrefs.GetInt("Character", 1)].GetComponent<SetViewToggle>().OnClick();

        // Head look on the current character is on only for index 1.
        CharacterManager.instance.character.GetComponent<HeadCortrol>().headLook= value==1;
    }

    private void OnCameraToggle(GameObject go)
    {
        PlayBtnClickSound();

        int value = CameraToggleList.IndexOf(go);

        PlayerPrefs.SetInt("Camera", value);

        CameraToggleList[PlayerPrefs.GetInt("Camera", 1)].GetComponent<SetViewToggle>().OnClick();

        // Gyro control of the main camera runs only for index 1.
        Camera.main.GetComponent<GyroController>().enabled = value == 1;

        // Turning the gyro off would leave the camera at its last angle, so both the camera and
        // its parent are set back to zero rotation.
        if (value == 0)
        {
            Camera.main.transform.localEulerAngles = Vector3.zero;
            Camera.main.transform.parent.localEulerAngles = Vector3.zero;
        }
    }
}
