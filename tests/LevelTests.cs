/*
 * Plays level 0 of stage 1, and level 9 in one test, through Run steps (holding and releasing
 * inputs, setting axes, pressing keys, clicking by object and method name, waiting seconds) and
 * checks the bus, stops, passengers, HUD, saved PlayerPrefs, Time.timeScale and printed sound and
 * traffic lines. StartLevel must run first in every test: it loads scene 1, starts the level from
 * the menu and fills the game and bus fields that Stop and the assertions read. Some tests set
 * bus, camera or stop transforms by hand between waits to reach a case directly. Out keeps all
 * printed output, while Printed() returns only what came since its last call, so a bare Printed()
 * clears earlier lines before an exact check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Both fields are set by StartLevel and stay null until it runs.
    /// </summary>
    GameManagerScript game;
    Transform bus;

    /// <summary>
    /// The i-th checkpoint of the level now playing, read from levelManager's entry at
    /// game.levelNo; in level 0, indices 0 to 2 are its three stops, 2 being lastStop.
    /// </summary>
    Checkpoint Stop(int i)
    {
        return game.levelManager.levelNo[game.levelNo].stops[i];
    }

    void StartLevel(int level)
    {
        Load(1);
        // The finds run after the 0.04 s wait, by which the level scene is in place.
        Run("click Menu StartLevel " + level, "wait 0.04");
        game = Find("GameManager").GetComponent<GameManagerScript>();
        bus = Find("Bus").transform;
    }

    /// <summary>From a standstill, 40 units on to the next stop's bay, where the bus brakes and waits.</summary>
    static void DriveToNextStop()
    {
        // Three calls in a row bring the bus to Stop(0), Stop(1) and Stop(2) in turn, and the
        // third completes level 0.
        Run("hold Jump", "wait 3", "release Jump", "wait 8");
    }

    [Fact]
    public void LevelPlacesTheBusSetsTheTimerAndShowsOnlyTheFirstStop()
    {
        StartLevel(0);
        // Yaw 90 turns the bus's forward to +x, so velocity.x and position.x in later tests
        // measure progress toward the stops.
        Assert.Equal(90, bus.eulerAngles.y, 2);
        Assert.Equal(0, bus.position.x, 2);
        Assert.Equal("60", Find("Timer").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(Find("Level1"));
        Assert.True(Stop(0).gameObject.activeInHierarchy);
        // Stop 1 is already linked as the next checkpoint but stays inactive until stop 0 has been
        // served.
        Assert.False(Stop(1).gameObject.activeSelf);
        Assert.Same(Stop(1), Stop(0).m_NextCheckpoint);
        Assert.Same(Stop(2).gameObject, game.lastStop);
        Assert.True(Find("Marker0").guiTexture.color.a > 0);
        Assert.Equal(0, Find("Marker1").guiTexture.color.a);
    }

    [Fact]
    public void AcceleratorSteeringAndGearDriveTheBusAndTheCameraFollows()
    {
        StartLevel(0);
        Run("hold Jump", "wait 1");
        // One second of throttle from rest gives 4.8 to 5 units a second along +x.
        Assert.InRange(bus.rigidbody.velocity.x, 4.8f, 5);
        Run("axis Horizontal 1", "wait 0.5");
        Assert.True(bus.eulerAngles.y > 91);
        Transform camera = Camera.main.transform;
        // A dot product above 0.99 keeps the bus within about 8 degrees (acos 0.99) of the
        // camera's view direction.
        Assert.True(Vector3.Dot(camera.forward, (bus.position - camera.position).normalized) > 0.99f);
        // After 3 s without throttle the gear switch shows GearDown and hides GearUp, and throttle
        // then moves the bus backward at more than 4 units a second.
        Run("release Jump", "axis Horizontal 0", "wait 3", "click Bus GearUpDown");
        Assert.NotNull(Find("GearDown"));
        Assert.Null(Find("GearUp"));
        Run("hold Jump", "wait 1");
        Assert.True(Vector3.Dot(bus.rigidbody.velocity, bus.forward) < -4);
        Run("click Bus GearUpDown");
        Assert.Equal(1, bus.GetComponent<controler>().gearVal);
        Assert.NotNull(Find("GearUp"));
    }

    [Fact]
    public void AtAStopTheDoorsOpenPassengersBoardAndTheNextStopOpens()
    {
        StartLevel(0);
        // The stop object under which the waiting passengers stand; once both have boarded and
        // moved under the bus, one child is left.
        Transform stop = Stop(0).transform.parent;
        DriveToNextStop();
        Assert.True(Find("DoorOpen1").animation.IsPlaying("Door1AnimBack"));
        Assert.Equal(2, game.passengersIn.Count);
        Assert.All(game.passengersIn, p => Assert.Same(bus, p.transform.parent));
        Assert.Equal(1, stop.childCount);
        Assert.False(Stop(0).gameObject.activeSelf);
        Assert.True(Stop(1).gameObject.activeInHierarchy);
        Assert.True(Find("Marker1").guiTexture.color.a > 0);
    }

    [Fact]
    public void AStopFillsOnlyWhenTheBusIsAlignedAndSlow()
    {
        StartLevel(0);
        // Eight seconds of throttle carries the bus past x 60 without slowing, so no stop is
        // taken.
        Run("hold Jump", "wait 8", "release Jump");
        Assert.True(bus.position.x > 60);
        Assert.Null(game.currentStop);
        // Stop 0's bay at x 40 but at yaw 0; velocity is zeroed next so that only the heading
        // keeps the stop from filling.
        bus.position = new Vector3(40, 0, 0);
        bus.eulerAngles = new Vector3(0, 0, 0);
        Run("wait 1");
        bus.rigidbody.velocity = new Vector3(0, 0, 0);
        Run("wait 10");
        Assert.Equal(0.5f, Find("LoadingBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 1);
        Assert.Null(game.currentStop);
        bus.eulerAngles = new Vector3(0, 90, 0);
        // Once aligned, the stop is still untaken after 1.1 s but taken by 1.4 s, so the alignment
        // must hold for a time between the two.
        Run("wait 1.1");
        Assert.Null(game.currentStop);
        Run("wait 0.3");
        Assert.Same(Stop(0).transform, game.currentStop);
        // A stop facing 280 takes a bus at yaw 10: the window wraps past 360.
        Run("wait 5");
        Stop(1).transform.eulerAngles = new Vector3(0, 280, 0);
        bus.position = new Vector3(80, 0, 0);
        bus.eulerAngles = new Vector3(0, 10, 0);
        bus.rigidbody.velocity = new Vector3(0, 0, 0);
        // 2.6 s covers the 1.1 to 1.4 s of alignment seen above.
        Run("wait 2.6");
        Assert.Same(Stop(1).transform, game.currentStop);
    }

    [Fact]
    public void AMiddleStopLetsSomeOffAndTheLastStopLetsEveryoneOff()
    {
        StartLevel(0);
        DriveToNextStop();
        // The two passengers who boarded at stop 0.
        GameObject[] first = game.passengersIn.ToArray();
        DriveToNextStop();
        // 3 aboard after stop 1 means first[0] left and two boarded: 2 - 1 + 2 = 3.
        Assert.Equal(3, game.passengersIn.Count);
        Assert.Equal(3, game.noOfPassengerIn);
        Assert.Same(Stop(1).transform.parent, first[0].transform.parent);
        Assert.Same(bus, first[1].transform.parent);
        DriveToNextStop();
        Assert.Empty(game.passengersIn);
        Assert.Equal(0, game.noOfPassengerIn);
        Assert.Same(Stop(2).transform.parent, first[1].transform.parent);
    }

    [Fact]
    public void TheLastStopCompletesTheLevelUnlocksTheNextAndItsButtonsWork()
    {
        StartLevel(0);
        for (int i = 0; i < 3; i++) DriveToNextStop();
        Assert.NotNull(Find("CompletedPanel"));
        Assert.Equal(GameStatus.LevelCompleted, game.gameStat);
        Assert.Equal(0, Time.timeScale);
        // Keys carry the stage number first: 1Level0 marks stage 1's level 0 as done, and
        // 1LevelsCompleted counts stage 1's completed levels.
        Assert.Equal(1, PlayerPrefs.GetInt("1Level0"));
        Assert.Equal(1, PlayerPrefs.GetInt("1LevelsCompleted"));
        Assert.Contains("sound: Complete", Out.ToString());
        Run("click GameManager GotoNextLevel", "wait 0.04");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.NotNull(Find("Level1"));
        Assert.Equal(1, Time.timeScale);
        Run("click GameManager Restart", "wait 0.04");
        // Restart reloads scene 2, which holds stage 1, and keeps level 1.
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Find("Level1"));
        // 15.1 s covers scene 0's hand-over to the menu at about 15 s, as MenuTests checks.
        Run("click GameManager GotoMainMenu", "wait 15.1");
        MainMenuScript menu = Find("Menu").GetComponent<MainMenuScript>();
        // With a count of 1, lock 0 is hidden while lock 1 and stage 2's lock 0 stay up.
        Assert.False(menu.stages[0].lockLevels[0].activeSelf);
        Assert.True(menu.stages[0].lockLevels[1].activeSelf);
        Assert.True(menu.stages[1].lockLevels[0].activeSelf);
    }

    [Fact]
    public void TheLastLevelKeepsTheCountAtNineAndNextLevelGoesToTheMenu()
    {
        PlayerPrefs.SetInt("1LevelsCompleted", 9);
        StartLevel(9);
        for (int i = 0; i < 3; i++) DriveToNextStop();
        Assert.Equal(1, PlayerPrefs.GetInt("1Level9"));
        // With the count already 9, it stays 9, and GotoNextLevel goes to scene 0 instead of a
        // tenth level, keeping LevelNo at 9.
        Assert.Equal(9, PlayerPrefs.GetInt("1LevelsCompleted"));
        Run("click GameManager GotoNextLevel", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(9, PlayerPrefs.GetInt("LevelNo"));
    }

    [Fact]
    public void TheLevelFailsWhenTheTimerRunsOut()
    {
        StartLevel(0);
        // The timer drops by one each second from 60: after 59 s it reads 1, and just past 60 s
        // the level fails.
        Run("wait 59");
        Assert.Equal("1", Find("Timer").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(Find("FailedPanel"));
        Run("wait 1.1");
        Assert.NotNull(Find("FailedPanel"));
        Assert.Equal(GameStatus.LevelFailed, game.gameStat);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Camera.main.GetComponent<CamSmoothFollow>().enabled);
        Assert.Contains("sound: Failed", Out.ToString());
    }

    [Fact]
    public void ACrashCostsTwoSecondsThenFurtherHitsAreFreeForThreeSeconds()
    {
        StartLevel(0);
        float start = game.timer;
        // Reverse plus throttle runs the bus backward into a crash within 2 s.
        Run("click Bus GearUpDown", "hold Jump", "wait 2");
        // Timer = start - 2 elapsed - 2 penalty; at 5.2 s the penalty is still 2 because further
        // hits are free for 3 s, and by 5.6 s a charged hit makes it 4.
        Assert.Equal(start - 2 - 2, game.timer, 1);
        Assert.Equal("-2", Find("TimeChange").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("sound: Crash", Out.ToString());
        Run("wait 3.2");
        Assert.True(bus.position.x < -50);
        Assert.Equal(start - 5.2f - 2, game.timer, 1);
        Run("wait 0.4");
        Assert.Equal(start - 5.6f - 4, game.timer, 1);
        Assert.Contains("sound: Impact", Out.ToString());
    }

    [Fact]
    public void TrafficHaltsAndHonksWhileTheBusIsInFrontOfACar()
    {
        StartLevel(0);
        Run("hold Jump", "wait 5.4");
        // After 5.4 s of throttle the bus stands in front of the car, whose Objtag then reads
        // Player, and the output must end with the pause line and then the horn.
        Assert.Equal("Player", Find("Car").GetComponent<CivilianCarAI>().Objtag);
        Assert.EndsWith("traffic paused\nsound: CarHorn\n", Out.ToString());
        Run("wait 1");
        Assert.Contains("traffic resumed", Printed());
    }

    [Fact]
    public void EitherOfTheCarsRaysBlocksTraffic()
    {
        StartLevel(0);
        CivilianCarAI car = Find("Car").GetComponent<CivilianCarAI>();
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(59, 0, -8);
        // The bus before the right ray only, the left ray on the wall or on nothing; then before
        // the left ray only; then before neither.
        (float x, bool wall)[] cases = { (63.5f, true), (63.5f, false), (56.5f, false), (50f, false) };
        // Each case moves the bus, waits one 0.02 s step and records Objtag; rayCasted is read
        // after the last case, in which neither ray finds the bus.
        string[] seen = cases.Select(c =>
        {
            wall.SetActive(c.wall);
            bus.position = new Vector3(c.x, 0, 0);
            Run("wait 0.02");
            return car.Objtag;
        }).ToArray();
        Assert.Equal(new[] { "Player", "Player", "Player", "" }, seen);
        Assert.False(car.rayCasted);
    }

    [Fact]
    public void PauseAndEscapeStopAndResumeTheGameWithItsSounds()
    {
        StartLevel(0);
        Assert.Contains("sound: Engine", Out.ToString());
        CamSmoothFollow follow = Camera.main.GetComponent<CamSmoothFollow>();
        Run("click GameManager PauseGame");
        Assert.NotNull(Find("PausePanel"));
        Assert.Null(Find("Audio"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(follow.enabled);
        Assert.Contains("traffic paused", Out.ToString());
        // Escape from pause goes to the Main state, and camera follow comes back only after a
        // delay shorter than 0.22 s; a second Escape returns to Pause.
        Run("key Escape");
        Assert.Equal(GameStatus.Main, game.gameStat);
        Assert.NotNull(Find("MainPanel"));
        Assert.False(follow.enabled);
        Run("wait 0.22");
        Assert.True(follow.enabled);
        Run("key Escape");
        Assert.Equal(GameStatus.Pause, game.gameStat);
        // Clears earlier output so that the next Printed() holds only the horn line.
        Printed();
        Run("click GameManager Horn");
        Assert.Equal("sound: Horn\n", Printed());
    }

    [Fact]
    public void WithSoundOffTheLevelIsSilent()
    {
        // Sound is saved as 0 before the level starts, and neither the horn nor the failure sound
        // prints.
        PlayerPrefs.SetInt("Sound", 0);
        StartLevel(0);
        Printed();
        Run("click GameManager Horn", "click GameManager LevelFailed");
        Assert.DoesNotContain("sound", Printed());
    }

    [Fact]
    public void TheActiveStopsMarkerShowsOnScreenAndAsAnEdgeArrowBehind()
    {
        StartLevel(0);
        Assert.True(Find("Marker0").guiTexture.enabled);
        Assert.Null(Find("Arrow"));
        // Yaw 270 points the bus to -x, away from stop 0 near x 40; 3 s later the stop is behind
        // the camera, so the edge marker and arrow show instead.
        bus.eulerAngles = new Vector3(0, 270, 0);
        Run("wait 3");
        Assert.False(Find("Marker0").guiTexture.enabled);
        Assert.True(Find("EdgeMarker0").guiTexture.enabled);
        Assert.Equal(1, Find("Arrow").guiTexture.color.a);
    }

    [Fact]
    public void EdgeArrowsStandByStyleAndPointOutward()
    {
        StartLevel(0);
        Camera.main.GetComponent<CamSmoothFollow>().enabled = false;
        Transform camera = Camera.main.transform, edge = Find("EdgeMarker0").transform;
        RotatableGUITexture arrow = edge.GetChild(0).GetComponent<RotatableGUITexture>();
        (WaypointSystem.OffscreenStyle style, float x, float yaw, float atX, float rotation)[] cases =
        {
            (WaypointSystem.OffscreenStyle.Compass, 0, 0, 0.5f + 0.5f * 720 / 1280, 90),
            (WaypointSystem.OffscreenStyle.Clamp, 80, 0, 0.05f, -90),
            (WaypointSystem.OffscreenStyle.Clamp, 30, 180, 0.05f, -90),
        };
        // With follow off the test places the camera itself: at x 0 facing +z, stop 0 lies off to
        // the right, giving a Compass x of 0.5 + 0.5 * 720 / 1280 = 0.78125 and an arrow at 90;
        // from x 80 facing +z, or x 30 facing -z, the stop is to the left, so Clamp pins it at x
        // 0.05 with the arrow at -90.
        foreach (var c in cases)
        {
            WaypointSystem.Instance.Style = c.style;
            camera.position = new Vector3(c.x, 0, -10);
            camera.eulerAngles = new Vector3(0, c.yaw, 0);
            Run("wait 0.02");
            Assert.Equal(c.atX, edge.localPosition.x, 3);
            Assert.Equal(0.5f, edge.localPosition.y, 3);
            Assert.Equal(c.rotation, arrow.Rotation, 1);
        }
    }
}
