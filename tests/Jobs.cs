/*
 * Plays the example scenes through Host's turns and checks either the report strings Turn returns
 * or fields read back from live objects. Play resets the static clock, time scale, quit flag and
 * pause flag, then loads a scene. Then keeps playing in whatever scene the last turn left, so a
 * test's later checks build on its earlier turns in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each job played through Host's scenes and turns; the engine's state is static, so one class.
public class Jobs
{
    /// <summary>
    /// Without this reset, a test that quit would make every later Turn return "quit", and time
    /// would carry over from earlier tests.
    /// </summary>
    static string Play(int scene, params string[] lines)
    {
        (Time.time, Time.timeScale, Application.quitting, pausemenu.Gameispause) = (0, 1, false, false);
        Host.Start(scene);
        return Then(lines);
    }

    /// <summary>
    /// Only the last line's report is returned; no lines give an empty string.
    /// </summary>
    static string Then(params string[] lines) => lines.Aggregate("", (_, line) => Host.Turn(line));

    /// <summary>
    /// Takes the first player found. The menu has none, so indexing throws there.
    /// </summary>
    static charactercon Player => Object.FindObjectsOfType<charactercon>()[0];
    /// <summary>
    /// Matches whole names, so "orbl(Clone)" counts the copies but not the template taken off the
    /// scene list.
    /// </summary>
    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    [Fact]
    public void MainMenu()
    {
        // "nextlvl" and "quit" are not keys: Host calls them as public methods on the scene's
        // scripts.
        Assert.StartsWith("level1", Play(0, "nextlvl"));
        Assert.Equal("quit", Play(0, "quit"));
    }

    [Fact]
    public void Walker()
    {
        // A speed of 5 over 10 frames of 0.02 s moves the walker from 0 to -1.
        Assert.Contains("walker (-1, 0.5) v(-5, 0)", Play(0, "10 left"));
        // A turn of 180 degrees gives cos 180° = -1, so the walker has turned half round about Y.
        Assert.Equal(-1, Object.FindObjectsOfType<moveinmain>()[0].transform.right.x);
        Assert.StartsWith("level1", Then("60 right"));
    }

    [Fact]
    public void PlayerMoves()
    {
        Assert.Contains("player (1, 0.5) v(5, 0)", Play(1, "10 right"));
        Assert.Contains("player (0.5, 0.5)", Then("left", "2 leftshift"));
        Assert.Contains("player (0.4, 0.5) v(20, 0)", Play(1, "2 leftshift"));
        Assert.Contains("v(0, 0)", Then("s"));
        Assert.StartsWith("level2", Play(1, "2 space", "leftshift", "50"));
        Assert.Contains("v(0, -8)", Play(1, "2 space", "s"));
    }

    [Fact]
    public void Jumps()
    {
        Assert.Contains("v(0, 5) | bat 96 jumps 2 speed 4", Play(1, "space"));
        Assert.Contains("bat 84 jumps 0 speed 2", Play(1, "5 space", "space", "space", "space", "space"));
        Assert.Contains("jumps 3 speed 5", Then("100"));
        Assert.Contains("jumps 2 speed 4", Play(1, "30 right", "2 space", "100"));
    }

    [Fact]
    public void Orbs()
    {
        Assert.Contains("orbl(Clone) (0.2, 1.5) v(10, 0) | bat 80", Play(1, "m", ""));
        Assert.Contains("orbl(Clone) (-1.1, 1.5) v(-10, 0)", Play(1, "left", "m", "m", "m", "m", "m", "m"));
        Assert.Equal((0f, 5), (Player.bat, Count("orbl(Clone)")));
    }

    [Fact]
    public void Battery()
    {
        Play(1, "m", "30 left");
        Assert.Equal(100, Player.bat);
        Then("20 left", "m");
        Assert.Equal(80, Player.battery.value);
        Then("10 left");
        Assert.Equal((100f, 0), (Player.bat, Count("battery")));
    }

    [Fact]
    public void Hazards()
    {
        // 100 frames of 0.02 s give t=2.00.
        Assert.StartsWith("level1 t=2.00 | player (-1.4", Play(1, "100 left"));
        Assert.EndsWith("made: rip(Clone)", Play(1, "70 right"));
        Assert.EndsWith("made:", Then("30 right"));
    }

    [Fact]
    public void Exit()
    {
        string[] toTheExit = { "82 right", "space right", "10 right", "space right", "80 right" };
        Assert.StartsWith("level2", Play(1, toTheExit));
        Assert.StartsWith("level2 t=3.48 | player (14.82, 0.5)", Play(2, toTheExit));
    }

    [Fact]
    public void Pause()
    {
        Assert.EndsWith("timer 0:0.0 | paused True | made:", Play(1, "escape", "10 right"));
        Assert.EndsWith("timer 0:0.2 | paused False | made:", Then("escape", "10 right"));
        Assert.EndsWith("timer 0:0.2 | paused False | made:", Then("escape", "retry", "10 right"));
        Assert.EndsWith("paused True | made:", Then("escape"));
        Assert.Equal("quit", Then("quit"));
    }

    [Fact]
    public void Timer()
    {
        Assert.Contains("timer 1:2.0", Play(1, "100", "retry", "3100", "escape", "500", "escape"));
        Assert.Contains("timer 1:3.0", Then("50"));
    }
}
