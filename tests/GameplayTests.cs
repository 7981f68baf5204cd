/*
 * Drives the whole game the way a player would: each test starts a level with Game.Start, feeds
 * text commands through Game.Command, and checks the status text it returns along with the live
 * scene objects. Game.main is replaced on every start or restart, so the tests read it again each
 * time they need it. Save data, held controls and device tilt are static, and the constructor
 * resets them before each test so that no test sees what an earlier one left behind.
 */
using UnityEngine;
using Xunit;

/// <summary>The gameplay jobs, through the example's scene and commands, as a player uses the game.</summary>
public class GameplayTests {
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    public GameplayTests() {
        PlayerPrefs.DeleteAll();
        InputController.RestartPressed();
        Input.acceleration = Vector3.zero;
    }

    /// <summary>
    /// Only the status from the last command is returned; earlier outputs are dropped, and calling
    /// it with no commands returns an empty string.
    /// </summary>
    static string Run(params string[] commands) {
        string shown = "";
        foreach (string c in commands) shown = Game.Command(c);
        return shown;
    }

    /// <summary>
    /// Read from Game.main on every access, so after a restart it gives the new bike and not the
    /// old one.
    /// </summary>
    static BikeControl Bike { get { return Game.main.bikeController; } }

    [Fact]
    public void LevelStartsWithTheBikeAtTheSpawnPointAndTrafficRunning() {
        Game.Start("1", "2", "night");
        string shown = Run("frames 2");
        Assert.Same(Bike.transform, Game.main.main_camera.Target);
        Assert.Equal("bike0(Clone)", Bike.name);
        Assert.Contains("speed 0 KM/H", shown);
        Assert.Contains("traffic 2", shown);
        Assert.Equal(new Color(.2f, .2f, .3f), RenderSettings.ambientLight);
        Assert.Equal(new Color(.2f, .2f, .3f), Game.main.sun_light.color);
        // The culling distance for layer 3 is expected to be exactly 250.
        Assert.Equal(0, Game.main.main_camera.camera.layerCullDistances[3] - 250);
    }

    [Theory]
    [InlineData("0 0", "panels Tutorial", false)]
    [InlineData("2 7", "panels Exam", true)]
    [InlineData("0 3 freeride", "panels Dashboard,Left,Right", false)]
    public void TutorialExamAndFreeRideStarts(string args, string panels, bool mistakes) {
        Game.Start(args.Split(' '));
        string shown = Run("frames 1");
        Assert.Contains(panels + " |", shown);
        Assert.Equal(mistakes, shown.Contains("mistakes"));
        Assert.Equal(args.EndsWith("freeride"), shown.Contains("free ride"));
    }

    [Fact]
    public void ThrottleBrakeAndCruiseControl() {
        Game.Start("0", "1");
        Run("press accelerate", "frames 100");
        Assert.InRange(Bike.speed, 15, 30);
        Assert.True(Bike.transform.position.z > 2);
        // Cruise control locks the current speed, so after 100 more frames the speed must be
        // exactly the same, not just close.
        Run("release accelerate", "tap cruise_control");
        float speed = Bike.speed;
        Run("frames 100");
        Assert.Equal(speed, Bike.speed);

        // Braking cancels cruise at once and switches on the stop lights in the same command.
        Run("press brake");
        Assert.False(Bike.cruise);
        Assert.True(Game.main.vehicle.stop_lights.activeSelf);
        Run("frames 10", "release brake");
        Assert.True(Bike.speed < speed - 5);
        Assert.False(Game.main.vehicle.stop_lights.activeSelf);
    }

    [Fact]
    public void SteeringButtonsEaseInAndRecentreOnRelease() {
        // The "buttons" option shows on-screen steering buttons; without it tilt steering is used.
        Game.Start("0", "1", "buttons");
        Run("press steer_left", "frames 10");
        // After 10 frames the steering has only partly reached full lock, which shows it eases in.
        Assert.InRange(Bike.steering, -0.5f, -0.1f);
        // The tilt is applied before the release, so the return to exactly 0 shows that releasing
        // the button recentres the steering and the tilt has no effect in button mode.
        Run("tilt 1", "release steer_left");
        Assert.Equal(0, Bike.steering);
    }

    [Fact]
    public void TiltSteeringFallsWithSpeedBands() {
        Game.Start("0", "1");
        // In the default tilt mode the steering buttons are hidden, so pressing one is refused.
        Assert.Contains("steer_left is not shown", Run("press steer_left"));
        PlayerPrefs.SetFloat("sensitivity", 2);
        // Started again so the sensitivity saved above is picked up by the new game.
        Game.Start("0", "1");
        Bike.cruise = true;
        // Each row pairs a speed with the steering expected for tilt 0.5, falling from 1.5 at
        // speed 5 to 0.6 at speed 90. Cruise keeps the assigned speed from drifting between rows.
        float[,] bands = { { 5, 1.5f }, { 20, 1.25f }, { 40, 1 }, { 60, 0.8f }, { 90, 0.6f } };
        for (int i = 0; i < 5; i++) {
            Bike.speed = bands[i, 0];
            Run("tilt 0.5");
            Assert.Equal(bands[i, 1], Bike.steering, 4);
        }
    }

    [Fact]
    public void SpeedLabelNeedleAndFadeIn() {
        Game.Start("0", "1", "mph", "night");
        Bike.speed = 100;
        Bike.cruise = true;
        string shown = Run("frames 30");
        // With the mph setting, 100 km/h is shown as 62 MPH.
        Assert.Contains("speed 62 MPH | needle 296", shown);
        // After 30 frames the fade-in has fully cleared.
        Assert.Equal(0, Game.main.transition.alpha);
        Vector3 rain = GameObject.Find("FX_Rain(Clone)").transform.position - Bike.transform.position;
        // At night the rain effect stays 10 units straight above the bike.
        Assert.Equal("(0.0, 10.0, 0.0)", rain.ToString());

        Game.Start("0", "1");
        Bike.speed = 130;
        Bike.cruise = true;
        Assert.Contains("speed 130 KM/H | needle 225", Run("frames 1"));
    }

    [Fact]
    public void PauseAndResume() {
        Game.Start("0", "1");
        Bike.speed = 50;
        Assert.Contains("panels Pause | paused", Run("tap pause"));
        Vector3 at = Bike.transform.position;
        Run("frames 10");
        Assert.Equal(at, Bike.transform.position);
        Assert.Equal(0, Time.timeScale);
        // Escape toggles the pause: the first press resumes the game and the second pauses it
        // again.
        Assert.DoesNotContain("paused", Run("escape"));
        Assert.Contains("panels Pause | paused", Run("escape"));
        Assert.Contains("panels Dashboard,Left,Right | blinkers", Run("tap pause_btn_resume"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseMenuRestartsOrLeavesForTheMainMenu() {
        Game.Start("0", "1");
        MainGameplay before = Game.main;
        // Crossing the solid line changes the XP first, so the restart can be shown to reset it to
        // 0 in a new MainGameplay.
        Run("enter solid_line", "tap pause", "tap pause_btn_restart");
        Assert.NotSame(before, Game.main);
        Assert.Contains("xp 0 XP", Game.Status());
        Assert.Equal(1, Time.timeScale);
        // Leaving for the main menu only returns this message, and it must still restore normal
        // time scale after the pause.
        Assert.Equal("the main menu is asked for; it is no part of this code", Run("tap pause", "tap pause_btn_mainmenu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WinUnlocksTheNextLevelAndSavesXp() {
        Game.Start("3", "2");
        // Starting from 100 saved XP and winning 900 gives a saved total of 1000.
        Level.SetTotalXp(100);
        string shown = Run("enter solid_line", "finish");
        Assert.Contains("result LEVEL COMPLETE! 900 XP | panels WinFail |", shown);
        Assert.Equal(1000, Level.GetTotalXp());
        // Winning level 2 in group 3 saves 4 as that group's unlocked count.
        Assert.Equal(4, PlayerPrefs.GetInt("unlocked_levels3"));
        Assert.DoesNotContain("paused", Run("escape"));

        Run("tap wf_btn_nextlevel");
        Assert.Equal(3, Level.level);
        Assert.Contains("panels Dashboard,Left,Right |", Game.Status());
        // Reporting an older level again leaves the saved count at 4, so the unlock is never
        // lowered.
        Level.SetUnlockedLevels(3, 2);
        Assert.Equal(4, PlayerPrefs.GetInt("unlocked_levels3"));
    }

    [Fact]
    public void ExamWinHasNoNextLevel() {
        Game.Start("0", "7");
        // The exam's opening panel must be closed before the run counts.
        Assert.Contains("LEVEL COMPLETE! 5000 XP", Run("tap close_exam", "finish"));
        Assert.Contains("wf_btn_nextlevel is not shown", Run("tap wf_btn_nextlevel"));
    }

    [Fact]
    public void FailsUnderMinus500XpExceptInFreeRide2() {
        Game.Start("0", "1");
        // At 100 XP lost per crossing, as the popup test shows, five crossings reach -500, which
        // is not yet under the limit; the sixth reaches -600 and fails the level.
        for (int i = 0; i < 5; i++) Run("enter solid_line");
        Assert.DoesNotContain("result", Game.Status());
        Assert.Contains("result LEVEL FAIL!", Run("enter solid_line"));
        Assert.Contains("wf_btn_nextlevel is not shown", Run("tap wf_btn_nextlevel"));

        Game.Start("0", "1");
        // Set before the restart so that the new game starts with free-ride mode 2, which does not
        // fail even at -600 XP.
        Level.freeride = 2;
        Run("tap pause", "tap pause_btn_restart");
        Game.main.xp_points = -600;
        Assert.DoesNotContain("result", Run("frames 1"));
    }

    [Fact]
    public void PopupsQueueAndThreeExamMistakesFail() {
        Game.Start("1", "7");
        // The first mistake shows its popup and sets the exam counter to "1 Mistake".
        Assert.Contains("popup \"Solid Line Crossing! -100 XP!\" | mistakes \"1 Mistake\"", Run("tap close_exam", "enter solid_line"));
        // Entering the highway lane without a blinker is a second mistake. Its popup waits in a
        // queue, so the solid-line popup is still the one on screen.
        Assert.Contains("popup \"Solid Line Crossing!", Run("enter highway_lane"));
        // After 120 frames the queued popup is shown and the counter reads 2.
        Assert.Contains("popup \"No Blinker Usage! -10 XP!\" | mistakes \"2 Mistakes\"", Run("frames 120"));
        // The third mistake in an exam fails the level.
        Assert.Contains("result LEVEL FAIL!", Run("enter solid_line"));
    }

    [Fact]
    public void BlinkerAndSolidLineChecksOnlyOutsideFreeRide() {
        Game.Start("0", "1");
        // Signalling before the lane change earns 10 XP.
        Assert.Contains("xp 10 XP", Run("tap blink_right", "enter highway_lane"));
        Game.Start("0", "1", "freeride");
        Run("enter solid_line");
        Assert.Equal(0, Game.main.xp_points);
    }

    [Fact]
    public void TurnSignalsSwitchAndCancel() {
        Game.Start("0", "1");
        Assert.Contains("blinkers left", Run("tap blink_left"));
        Assert.True(Game.main.sprite_blink_left.gameObject.activeSelf);
        Assert.Contains("blinkers right", Run("tap blink_right"));
        Assert.False(Game.main.sprite_blink_left.gameObject.activeSelf);
        Assert.Contains("blinkers off", Run("tap blink_right"));
        // Tapping the other side switches the signal over, and tapping the lit side turns it off.
        Assert.Contains("blinkers left", Run("tap blink_right", "tap blink_left"));
        Assert.Contains("blinkers off", Run("tap blink_left"));
    }

    [Fact]
    public void HeadlightSwitchStepsItsPhases() {
        Game.Start("0", "1");
        Transform switcher = GameObject.Find("switcher").transform;
        // The headlight switch steps through 0, 1, 2 and back to 0. The switcher is turned to 315
        // degrees for phase 2 and to 45 degrees for phase 0.
        Assert.Contains("headlights 1", Run("tap lights_switch"));
        Assert.True(Game.main.sprite_low_beam.gameObject.activeSelf);
        Assert.Contains("headlights 2", Run("tap lights_switch"));
        Assert.Equal(315, switcher.localEulerAngles.z, 2);
        Assert.True(Game.main.sprite_high_beam.gameObject.activeSelf);
        Assert.Contains("headlights 0", Run("tap lights_switch"));
        Assert.Equal(45, switcher.localEulerAngles.z, 2);
    }

    [Fact]
    public void HeadlightReminderOnlyAtNightWithLightsOff() {
        Game.Start("0", "1");
        // The reminder comes on the first throttle, and only at night with the headlights off.
        Assert.DoesNotContain("popup", Run("tap accelerate"));
        Game.Start("0", "1", "night");
        Assert.Contains("popup \"Turn On The Headlights! -100 XP!\"", Run("tap accelerate"));
        Game.Start("0", "1", "night");
        Assert.DoesNotContain("popup", Run("tap lights_switch", "tap accelerate"));
    }

    [Fact]
    public void CamerasToggleAndFollowTouches() {
        Game.Start("0", "1");
        Transform cam = Game.main.main_camera.transform;
        Run("drag 40 0");
        // A 40-pixel drag turns the outside camera by 10 degrees.
        Assert.Equal(10, cam.eulerAngles.y, 2);
        Assert.Contains("camera inside", Run("tap camera"));
        // In the inside view a raw touch moving 40 pixels turns the camera by between 1 and 10
        // degrees in one frame.
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(40, 0) });
        Run("frames 1");
        Assert.InRange(cam.eulerAngles.y, 1, 10);
        Run("drag 0 0", "frames 30");
        // After the drag ends the camera turns back to straight ahead. The modulo treats an angle
        // just under 360, for example 359.95, as 0.05 and so as 0.
        Assert.Equal(0, cam.eulerAngles.y % 359.9f, 1);
        Assert.Contains("camera outside", Run("tap camera"));
    }

    [Fact]
    public void InsideLookIgnoresTouchesWhileAControlIsHeld() {
        Game.Start("0", "1");
        // Holding the brake means the touch below belongs to a control and must not turn the
        // camera.
        Run("tap camera", "press brake");
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(40, 0) });
        Run("frames 1");
        Assert.Equal(0, Game.main.main_camera.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TutorialPanelsNextSkipAndHint() {
        Game.Start("0", "0");
        Run("tap tut_next");
        Assert.True(Game.main.tuts_panels[1].activeSelf && !Game.main.tuts_panels[0].activeSelf);
        // A second tap on the hint hides it again.
        Assert.Contains("hint is not shown", Run("tap hint", "tap hint"));
        Assert.Contains("panels Dashboard,Left,Right |", Run("tap tut_skip"));
        // Skipping the tutorial lands in tilt mode, where the steering buttons stay hidden.
        Assert.Contains("steer_left is not shown", Run("press steer_left"));
    }

    [Fact]
    public void ShareGivesItsBonusOnce() {
        Game.Start("0", "1");
        Run("finish");
        int total = Level.GetTotalXp();
        System.IO.TextWriter stdout = System.Console.Out;
        System.IO.StringWriter printed = new System.IO.StringWriter();
        System.Console.SetOut(printed);
        // Console output is redirected while sharing so that the printed lines can be counted, and
        // it is put back before the asserts. Two shares give the 500 XP bonus only once, and the
        // bonus badge is removed afterwards.
        Run("tap share_fb", "tap share_g");
        System.Console.SetOut(stdout);
        Assert.Equal(total + 500, Level.GetTotalXp());
        Assert.Equal(2, printed.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Length); // one post, one link
        Assert.False(GameObject.Find("plus_500"));
    }

    [Fact]
    public void TrafficDrivesAlongThePathAndLeavesAtItsEnd() {
        Game.Start("0", "1", "night");
        GameObject car = GameObject.FindGameObjectsWithTag("traffic")[0];
        // At night the first traffic car has its light on, and it starts at z 110 and is at 122
        // after 50 frames.
        Assert.Equal(110, car.transform.position.z, 1);
        Assert.True(car.GetComponent<Light>().enabled);
        Run("frames 50");
        Assert.Equal(122, car.transform.position.z, 1);
        Run("frames 600");
        // Destroyed objects compare equal to null. After the car reaches the end of its path and
        // is removed, the count of traffic cars is still two.
        Assert.True(car == null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("traffic").Length);
    }
}
