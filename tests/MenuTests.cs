/*
 * Loads the loading scene or the menu scene and drives the main menu through Run steps, checking
 * panels, level locks, PlayerPrefs, scene changes and printed sound, ad, quit and URL lines.
 * Menu() loads scene 1 and returns its MainMenuScript after one 0.02 s step, and calling it again
 * reloads the scene, which is how a test reads saved settings back. Printed() returns output since
 * its previous call, so a bare call clears earlier lines before an exact check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    MainMenuScript Menu()
    {
        Load(1);
        Run("wait 0.02");
        return Find("Menu").GetComponent<MainMenuScript>();
    }

    [Fact]
    public void LoadingShowsAdsScalesItsLogoAndTextThenOpensTheMenuAfter15Seconds()
    {
        Load(0);
        // Scene 0 is still loaded at 14.9 s and scene 1 is loaded by 15.0 s, so the hand-over
        // falls in between.
        Run("wait 14.9");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Contains("ad: ShowNativeLargeTopLeft", Out.ToString());
        Assert.Contains("ad: ShowNativeLargeTopRight", Out.ToString());
        // The logo inset follows 1280: y = 320 (a quarter of it) and height = 256 (a fifth).
        Rect inset = Find("Logo").guiTexture.pixelInset;
        Assert.Equal(1280 * 0.25f, inset.y, 2);
        Assert.Equal(1280 * 0.2f, inset.height, 2);
        Assert.Equal(51, Find("Title").guiText.fontSize);
        Assert.Equal(10, Find("Title").guiText.pixelOffset.x);
        Run("wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuStartsWithLocksFromProgressDefaultSettingsMusicAndAds()
    {
        // A count of 2 hides stage 1's lock 1 and leaves its lock 2 and stage 2's lock 0 up.
        PlayerPrefs.SetInt("1LevelsCompleted", 2);
        MainMenuScript menu = Menu();
        Assert.False(menu.stages[0].lockLevels[1].activeSelf);
        Assert.True(menu.stages[0].lockLevels[2].activeSelf);
        Assert.True(menu.stages[1].lockLevels[0].activeSelf);
        // A first menu load saves Music and Sound as 1 and shows the on state of both switches.
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.NotNull(Find("MusicOn"));
        Assert.Null(Find("SoundOff"));
        Assert.Equal(Color.green, menu.touchImage.color);
        string printed = Printed();
        Assert.Contains("sound: Music", printed);
        Assert.Contains("ad: ShowInterstitial", printed);
    }

    [Fact]
    public void MenuNavigatesAndEscapeStepsBackOneScreen()
    {
        MainMenuScript menu = Menu();
        Run("click Menu GotoStageSelect", "click Menu GotoLevelSelect 1");
        Assert.NotNull(Find("Stage2"));
        Assert.Null(Find("Stage1"));
        Assert.Equal(MainMenuStatus.isLevelSelect, menu.currentStatus);
        // Each Escape steps back one screen: level select, stage select, main, the quit panel,
        // then main again, so Escape on the main screen opens the quit panel.
        string[] back = { "StagePanel", "MainPanel", "QuitPanel", "MainPanel" };
        foreach (string panel in back)
        {
            Run("key Escape");
            Assert.NotNull(Find(panel));
        }
        Run("click Menu GotoControlPanel");
        Assert.NotNull(Find("ControlPanel"));
        Run("key Escape");
        Assert.NotNull(Find("MainPanel"));
        Assert.Null(Find("ControlPanel"));
    }

    [Fact]
    public void QuitYesLeavesTheGameAndQuitNoGoesBack()
    {
        MainMenuScript menu = Menu();
        Run("click Menu GotoQuit", "click Menu QuitNo");
        Assert.Equal(MainMenuStatus.isMain, menu.currentStatus);
        Assert.Null(Find("QuitPanel"));
        Assert.DoesNotContain("quit\n", Out.ToString());
        Run("click Menu GotoQuit", "click Menu QuitYes");
        Assert.Contains("quit\n", Out.ToString());
    }

    [Fact]
    public void SoundAndMusicSwitchesAreSavedSwapButtonsAndSilenceEffects()
    {
        Menu();
        Printed();
        Run("click Menu SoundOff", "click Menu MusicOff");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.NotNull(Find("SoundOff"));
        Assert.Null(Find("MusicOn"));
        Run("click Menu GotoStageSelect", "click Menu ErrorSound");
        // With sound off, ErrorSound prints nothing and only the music stop shows; the ad line
        // that stage select prints is removed before comparing.
        Assert.Equal("sound stopped: Music\n", Printed().Replace("ad: ShowNativeSmallTopRight\n", ""));
        Run("click Menu SoundOn", "click Menu MusicOn", "click Menu ErrorSound");
        // Turning both back on restarts the music and lets the error sound print.
        Assert.Equal("sound: Music\nsound: Error\n", Printed());
    }

    [Fact]
    public void ControlChoiceIsSavedAndTintedAndAStrangeValueResetsToTouch()
    {
        MainMenuScript menu = Menu();
        Run("click Menu ChangetoTilt");
        Assert.Equal(1, PlayerPrefs.GetInt("Control"));
        Assert.Equal(Color.green, menu.tiltImage.color);
        Assert.Equal(Color.white, menu.touchImage.color);
        // The out-of-range value 5 is reset to 0, touch, on the next menu load.
        PlayerPrefs.SetInt("Control", 5);
        menu = Menu();
        Assert.Equal(0, PlayerPrefs.GetInt("Control"));
        Assert.Equal(Color.green, menu.touchImage.color);
    }

    [Fact]
    public void UnlockAllOpensEveryLevelAndDeleteAllWipesProgressAndSettings()
    {
        Menu();
        // UnlockALL and DeleteAll each send the game back to scene 0 within 0.02 s.
        Run("click Menu UnlockALL", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        MainMenuScript menu = Menu();
        Assert.All(menu.stages.SelectMany(s => s.lockLevels), l => Assert.False(l.activeSelf));
        Run("click Menu DeleteAll", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("3LevelsCompleted"));
        Assert.False(PlayerPrefs.HasKey("Music"));
    }

    [Fact]
    public void StoreButtonsOpenTheirAddresses()
    {
        Menu();
        Printed();
        Run("click Menu MoreClick", "click Links Ratebutton", "click Links Morebutton", "click Links Game1", "click Links Game2");
        string[] lines = Printed().Split('\n');
        // Five clicks give five store URLs, no two of them alike.
        Assert.Equal(5, lines.Count(l => l.StartsWith("open URL: https://play.google.com/store/apps/")));
        Assert.Equal(5, lines.Distinct().Count(l => l.StartsWith("open URL")));
    }

    [Fact]
    public void StartLevelSavesTheLevelAndOpensItsStageFoldedToTheStagesTen()
    {
        Menu();
        // Level 14 opens scene 3 as index 4 in its stage (14 % 10 = 4), while levels 0 to 9 use
        // scene 2 in LevelTests.
        Run("click Menu StartLevel 14", "wait 0.04");
        Assert.Equal(14, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(4, Find("GameManager").GetComponent<GameManagerScript>().levelNo);
        Assert.NotNull(Find("Level4"));
        Assert.Null(Find("Level0"));
    }

    [Fact]
    public void MouseLookTurnsTheMenuCameraAndClampsItsPitch()
    {
        Menu();
        // One 0.02 s step with Mouse X 1 gives yaw 15; Mouse Y 10 drives the pitch to its bound,
        // read back as 300, that is -60 in 0 to 360 form.
        Run("axis Mouse X 1", "axis Mouse Y 10", "wait 0.02");
        Vector3 angles = Find("MenuCamera").transform.localEulerAngles;
        Assert.Equal(15, angles.y, 2);
        Assert.Equal(300, angles.x, 2);
    }
}
