/*
 * Drives the main menu. currentStatus records which panel is showing, the Goto methods switch
 * panels through EnableDisablePanel, and Update maps Escape to the panel one level back. Saved
 * choices live in PlayerPrefs under Sound, Music, Control, LevelNo and a per-stage LevelsCompleted
 * count. Start reads these to unlock level buttons and set the toggles. Panel changes also issue
 * calls to the ad manager singleton.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    public MainMenuStatus currentStatus;

    /// <summary>
    /// Scene references for the menu, grouped so they show as one foldout in the Inspector; stages
    /// holds one level grid per stage, indexed from 0.
    /// </summary>
    [Serializable]
    public class panels
    {
        public GameObject loadingPanel;
        public GameObject levelsPanel;
        public GameObject stagePanel;
        public GameObject mainPanel;
        public GameObject QuitPanel;
        public GameObject soundOnBtn;
        public GameObject soundOffBtn;
        public GameObject musicOnBtn;
        public GameObject musicOffBtn;
        public GameObject controlPanel;
        public GameObject[] stages;
    }

    /// <summary>
    /// The lock overlays laid over one stage's level buttons, in level order.
    /// </summary>
    [Serializable]
    public class Stages
    {
        public GameObject[] lockLevels;
    }

    public panels panel;
    public Stages[] stages;

    public AudioClip errorClip, BtnClip;
    public Image tiltImage, touchImage;

    void Start()
    {
        AudioListener.volume = 1;
        CheckLevelCompleted(1);
        CheckLevelCompleted(2);
        CheckLevelCompleted(3);
        CheckMusicOnOff();
        CheckSoundOnOff();
        CheckControl();
        AdsManagerLhr.Instace.DestroyNativeLargeTopLeft();
        AdsManagerLhr.Instace.DestroyNativeLargeTopRight();
        AdsManagerLhr.Instace.ShowNativeSmallTopLeft();
        AdsManagerLhr.Instace.ShowInterstitial();
    }

    void Update()
    {
        // Level select returns to stage select; the quit, control and stage panels return to main;
        // main opens the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentStatus == MainMenuStatus.isMain)
            {
                GotoQuit();
            }
            else if (currentStatus == MainMenuStatus.isQuit || currentStatus == MainMenuStatus.isControlPanel)
            {
                GotoMain();
            }
            else if (currentStatus == MainMenuStatus.isStageSelect)
            {
                GotoMain();
            }
            else if (currentStatus == MainMenuStatus.isLevelSelect)
            {
                GotoStageSelect();
            }
        }
    }

    public void GotoMain()
    {
        currentStatus = MainMenuStatus.isMain;
        EnableDisablePanel(panel.mainPanel);
        AdsManagerLhr.Instace.DestroyNativeSmallTopRight();
        AdsManagerLhr.Instace.ShowAppLovin();
    }

    /// <summary>
    /// stageNo is a 0-based index into panel.stages. Every grid is hidden first so only the chosen
    /// one shows.
    /// </summary>
    public void GotoLevelSelect(int stageNo)
    {
        currentStatus = MainMenuStatus.isLevelSelect;
        for (int i = 0; i < panel.stages.Length; i++)
        {
            panel.stages[i].SetActive(false);
        }
        panel.stages[stageNo].SetActive(true);
        EnableDisablePanel(panel.levelsPanel);
    }

    public void GotoStageSelect()
    {
        currentStatus = MainMenuStatus.isStageSelect;
        EnableDisablePanel(panel.stagePanel);
        AdsManagerLhr.Instace.ShowNativeSmallTopRight();
    }

    public void GotoQuit()
    {
        currentStatus = MainMenuStatus.isQuit;
        EnableDisablePanel(panel.QuitPanel);
        AdsManagerLhr.Instace.ShowNativeSmallTopRight();
        AdsManagerLhr.Instace.ShowRewardAppLovin();
    }

    /// <summary>
    /// The scene is picked by tens: 0-9 load scene 2, 10-19 load scene 3 and 20-29 load scene 4, so
    /// level 14 loads scene 3. From 30 up no scene is requested, though the loading panel is
    /// already showing.
    /// </summary>
    public void StartLevel(int levelNo)
    {
        PlayerPrefs.SetInt("LevelNo", levelNo);
        EnableDisablePanel(panel.loadingPanel);

        if (levelNo < 10)
            Application.LoadLevel(2);
        else if (levelNo < 20 && levelNo >= 10)
            Application.LoadLevel(3);
        else if (levelNo < 30 && levelNo >= 20)
            Application.LoadLevel(4);

        AdsManagerLhr.Instace.ShowInterstitial();
    }

    /// <summary>
    /// Hides the five navigable panels, then shows the requested one. The loading panel is not in
    /// this list, so once it is shown it stays up.
    /// </summary>
    private void EnableDisablePanel(GameObject panelName)
    {
        panel.stagePanel.SetActive(false);
        panel.levelsPanel.SetActive(false);
        panel.mainPanel.SetActive(false);
        panel.QuitPanel.SetActive(false);
        panel.controlPanel.SetActive(false);
        panelName.SetActive(true);
        BtnSound();
    }

    /// <summary>
    /// A stored count n hides the first n lock overlays of stages[stageNo - 1]; for example,
    /// stageNo 2 reads "2LevelsCompleted". A missing key reads as 0, so every level stays locked.
    /// </summary>
    private void CheckLevelCompleted(int stageNo)
    {
        int levelLock = PlayerPrefs.GetInt(stageNo.ToString() + "LevelsCompleted");
        for (int i = 0; i < levelLock; i++)
        {
            stages[stageNo - 1].lockLevels[i].SetActive(false);
        }
    }

    public void QuitYes()
    {
        Application.Quit();
    }

    public void QuitNo()
    {
        GotoMain();
        AdsManagerLhr.Instace.DestroyNativeSmallTopRight();
    }

    public void SoundOff()
    {
        PlayerPrefs.SetInt("Sound", 0);
        CheckSoundOnOff();
    }
    public void SoundOn()
    {
        PlayerPrefs.SetInt("Sound", 1);
        CheckSoundOnOff();
    }
    public void MusicOn()
    {
        PlayerPrefs.SetInt("Music", 1);
        CheckMusicOnOff();
    }
    public void MusicOff()
    {
        PlayerPrefs.SetInt("Music", 0);
        CheckMusicOnOff();
    }

    /// <summary>
    /// Clears all saved data, including the sound, music and control choices, then reloads scene 0.
    /// </summary>
    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(0);
    }

    public void UnlockALL()
    {
        for (int i = 1; i < 4; i++)
        {
            PlayerPrefs.SetInt(i.ToString() + "LevelsCompleted", 9);
        }
        Application.LoadLevel(0);
    }

    /// <summary>
    /// A missing key defaults to music on, and that default is saved. A stored value other than 0
    /// or 1 matches neither branch, leaving the buttons and playback as they were.
    /// </summary>
    public void CheckMusicOnOff()
    {
        if (PlayerPrefs.HasKey("Music"))
        {
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audio.Play();
                panel.musicOnBtn.SetActive(true);
                panel.musicOffBtn.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Music") == 0)
            {
                audio.Stop();
                panel.musicOnBtn.SetActive(false);
                panel.musicOffBtn.SetActive(true);
            }
            return;
        }

        PlayerPrefs.SetInt("Music", 1);
        panel.musicOnBtn.SetActive(true);
        panel.musicOffBtn.SetActive(false);
        audio.Play();
    }
    /// <summary>
    /// Same default rule as music, but only the buttons change. ErrorSound and BtnSound read Sound
    /// later to gate their clips.
    /// </summary>
    public void CheckSoundOnOff()
    {
        if (PlayerPrefs.HasKey("Sound"))
        {
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                panel.soundOnBtn.SetActive(true);
                panel.soundOffBtn.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Sound") == 0)
            {
                panel.soundOnBtn.SetActive(false);
                panel.soundOffBtn.SetActive(true);
            }

            return;
        }

        PlayerPrefs.SetInt("Sound", 1);
        panel.soundOnBtn.SetActive(true);
        panel.soundOffBtn.SetActive(false);
    }

    public void ChangetoTilt()
    {
        PlayerPrefs.SetInt("Control", 1);
        CheckControl();
    }
    public void ChangetoTouch()
    {
        PlayerPrefs.SetInt("Control", 0);
        CheckControl();
    }

    /// <summary>
    /// 0 selects touch and 1 selects tilt, with the chosen option shown in green. A missing key
    /// reads as 0, so touch is the default without being saved; any other stored value is reset to
    /// 0.
    /// </summary>
    void CheckControl()
    {
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            tiltImage.color = Color.white;
            touchImage.color = Color.green;
        }
        else if (PlayerPrefs.GetInt("Control") == 1)
        {
            tiltImage.color = Color.green;
            touchImage.color = Color.white;
        }
        else
        {
            PlayerPrefs.SetInt("Control", 0);
            tiltImage.color = Color.white;
            touchImage.color = Color.green;
        }
    }

    public void MoreClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void GotoControlPanel()
    {
        currentStatus = MainMenuStatus.isControlPanel;
        EnableDisablePanel(panel.controlPanel);
    }

    /// <summary>
    /// Plays only when Sound is exactly 1, so a missing key, which reads as 0, means silence.
    /// </summary>
    public void ErrorSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audio.PlayOneShot(errorClip);
        }
    }
    public void BtnSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audio.PlayOneShot(BtnClip);
        }
    }
}
