/*
 * Covers the DOT overlay, the start program run as a console app, level selection and a race
 * driven by moving the player's car directly. The overlay is a single object obtained from get_tw.
 * Text commands sent to it show, hide and retarget it, and taps and keys on it appear as "[java]"
 * log lines. The console test runs Program.Main with redirected input and output and a temporary
 * prefs file, twice, to check that prefs persist between runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverlayAndRaceTests
{
    [Fact]
    public void OverlayIsMadeOnceKeptHiddenUntilShownAndCallsItsChannel()
    {
        World.Open("MissionSelection");
        DOT dot = DOT.get_tw();
        // get_tw must return the same object every time.
        Assert.Same(dot, DOT.get_tw());
        // show_delay draws nothing before 5 s; by 5.0 s seven overlay buttons are drawn.
        World.Do("send dot show_delay", "wait 4.9");
        Assert.DoesNotContain(GUI.LastFrame, d => d.owner == "dot");
        World.Do("wait 0.1");
        Assert.Equal(7, GUI.LastFrame.Count(d => d.owner == "dot" && d.kind == "button"));

        World.Do("tap 1400 300");
        // The first tap must log its call exactly once.
        Assert.Single(Engine.Log, l => l == "[java] com.unity3d.player.y.sa3()");
        World.Do("tap 900 500", "tap 100 100", "key Escape");
        Assert.True(World.Printed("[java] com.unity3d.player.y.sa2()") && World.Printed("[java] com.unity3d.player.y.sa1()"));
        Assert.True(World.Printed("[java] com.unity3d.player.y.eg()"));
        // set_notif swaps the prefix used for later calls, so the next tap goes to the new one.
        World.Do("send dot set_notif com.example.other", "tap 1900 10");
        Assert.True(World.Printed("[java] com.example.other.sa1()"));

        Screen.width = 1280;
        Screen.height = 720;
        World.Do("wait 0.02");
        Screen.width = 1920;
        Screen.height = 1080;
        // The rect is laid out during the one frame at 1280x720 and is centred at half size: (1280
        // − 640) / 2 = 320 and (720 − 360) / 2 = 180.
        Assert.Contains(GUI.LastFrame, d => d.owner == "dot" && d.rect.ToString() == new Rect(320, 180, 640, 360).ToString());

        World.Do("send dot hide");
        Assert.DoesNotContain(GUI.LastFrame, d => d.owner == "dot");
        Application.LoadLevel("PlayScene");
        World.Do("wait 0.02");
        // After hide nothing is drawn, and the same DOT object survives loading another scene.
        Assert.Same(dot, UnityEngine.Object.FindObjectOfType<DOT>());

        World.Do("send dot add_cash 250");
        Assert.Equal(250, World.Cash);
        World.Do("send dot add_cash lots");
        // A non-numeric amount logs a FormatException and leaves the earlier 250 untouched.
        Assert.True(World.Printed("Exception: FormatException"));
        Assert.Equal(250, World.Cash);
    }

    [Fact]
    public void PackageCheckStopsTheClockEveryFiveSecondsAndTheChannelStartsAtSix()
    {
        World.Open("MissionSelection");
        // World.Open never starts the package check, so here it starts with get_tw. The clock is
        // still running at 5 s and stopped by 5.1 s.
        DOT.get_tw();
        World.Do("wait 5");
        Assert.Equal(1f, Time.timeScale);
        World.Do("wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        World.Do("wait 3");
        // While the clock is stopped the io() call does not happen. It is logged within a second
        // of restarting, and the clock stops again four seconds later.
        Assert.False(World.Printed("com.unity3d.player.y.io()"));

        Time.timeScale = 1;
        World.Do("wait 1");
        Assert.True(World.Printed("[java] com.unity3d.player.y.io()"));
        World.Do("wait 4");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheStartKeepsPrefsBetweenRunsRefusesUnknownNamesAndStopsAfterFiveSeconds()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "robots-test-" + Guid.NewGuid() + ".txt");
        Func<string, string[], string> run = (input, args) =>
        {
            Engine.Reset();
            StandIns.Reset();
            Environment.SetEnvironmentVariable("ROBOTS_PREFS", prefs);
            TextWriter output = new StringWriter(), console = Console.Out;
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try { Program.Main(args); } finally { Console.SetOut(console); }
            return output.ToString();
        };
        try
        {
            // Unlike World.Open, Main builds the overlay, so the clock is found stopped after the
            // five-second wait. An unknown button name is reported rather than thrown.
            string first = run("wait 0.2\nshow\nclick Nothing\nclick StoreButton\nsend dot add_cash 250\nwait 5\nshow\nquit\n", new string[0]);
            Assert.Contains("scene MainMenuScene", first);
            Assert.Contains("text TotalCash: 0", first);
            Assert.Contains("button StoreButton", first);
            Assert.Contains("no button 'Nothing' on screen", first);
            Assert.Contains("[analytics] screen InAppScreenUI Screen", first);
            Assert.Contains("time scale 0", first);

            // The second run opens the named scene and sees the 250 saved by the first. An unknown
            // scene makes Main return 2.
            string second = run("show\n", new[] { "MainMenuScene" });
            Assert.Contains("text TotalCash: 250", second);
            Assert.Equal(2, Program.Main(new[] { "Nowhere" }));
        }
        finally { File.Delete(prefs); Environment.SetEnvironmentVariable("ROBOTS_PREFS", null); }
    }

    [Fact]
    public void LevelSelectionOpensTheFirstStageAndLoadsTheRaceOrGoesBack()
    {
        World.Open("MissionSelection");
        LevelUIController levels = World.Find<LevelUIController>();
        // Only the first stage's object is inactive and its parent Button enabled. Every later
        // stage has its object active and its button disabled, and clicking one returns a refusal
        // message.
        Assert.False(levels.stagesArray[0].activeSelf);
        Assert.True(levels.stagesArray[0].transform.parent.GetComponent<Button>().interactable);
        Assert.All(levels.stagesArray.Skip(1), s => Assert.True(s.activeSelf && !s.transform.parent.GetComponent<Button>().interactable));
        Assert.Equal("'Stage2' can't be clicked now", World.Do("click Stage2"));

        World.Do("click LevelBack", "wait 0.1");
        // Both LevelBack and Escape reload the scene, which replaces the controller instance, but
        // the scene name stays MissionSelection.
        Assert.NotSame(levels, World.Find<LevelUIController>());
        levels = World.Find<LevelUIController>();
        World.Do("key Escape");
        Assert.NotSame(levels, World.Find<LevelUIController>());
        Assert.Equal("MissionSelection", Engine.SceneName);

        World.Do("click Stage1");
        Assert.True(World.Shown("LevelLoadingPanel"));
        World.Do("wait 0.1");
        Assert.Equal("PlayScene", Engine.SceneName);
    }

    /// <summary>
    /// Moves the car at most 4 units per frame and runs a frame after each step, so the race sees
    /// every point on the way. MoveTowards lands exactly on the target, and Unity's approximate !=
    /// on Vector3 then ends the loop. A 15-unit leg takes 4 frames.
    /// </summary>
    static void Drive(GameObject car, float x, float z)
    {
        Vector3 to = new Vector3(x, 0, z);
        while (car.transform.position != to)
        {
            car.transform.position = Vector3.MoveTowards(car.transform.position, to, 4f);
            Engine.Frame();
        }
    }

    [Fact]
    public void RaceRanksTheCarsCountsLapsWarnsOfTheWrongWayAndEnds()
    {
        World.Open("PlayScene");
        World.Do("wait 0.02");
        // At the start the player is second, no laps are counted and Opponent1 is hidden.
        Assert.Equal("2", World.Text("Position"));
        Assert.Equal("0/2", World.Text("Laps"));
        Assert.False(World.Shown("Opponent1"));

        World.Do("wait 10.1");
        GameObject car = World.Named("PlayerCar");
        // Driving backwards after the 10.1 s wait raises the wrong-way text and image and drops
        // the player to third.
        Drive(car, 0, -15);
        Assert.Equal("WrongWay", World.Text("WrongWay"));
        Assert.True(World.Shown("WrongWayImage"));
        Assert.Equal("3", World.Text("Position"));

        // Each pass drives the square (0,100), (100,100), (100,0), (0,0). Driving forward clears
        // the warning, and the far corner puts the player first. The label reads 1/2 and 2/2 after
        // the first two passes; the third pass ends the race.
        for (int lap = 1; lap <= 3; lap++)
        {
            Drive(car, 0, 100);
            Assert.Equal("", World.Text("WrongWay"));
            Drive(car, 100, 100);
            Assert.Equal("1", World.Text("Position"));
            Drive(car, 100, 0);
            Drive(car, 0, 0);
            if (lap < 3) Assert.Equal(lap + "/2", World.Text("Laps"));
        }
        // Eight seconds after the finish the clock is stopped, the finish panel sits under MenuUI
        // and PlayerHealth reads 100.
        World.Do("wait 8");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("MenuUI", World.Named("GameFinishPanel(Clone)").transform.parent.name);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerHealth"));
    }
}
