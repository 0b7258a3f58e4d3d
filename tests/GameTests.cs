/*
 * Drives the game through Scenes.Command and checks the returned state lines, the captured console
 * output, and components found in the live scene. The static constructor redirects the console and
 * builds the menu once, so every test starts with its own load command. Expected positions follow
 * from the 0.02 s frame: for example, 50 frames walking right end at x 5.00, which is 0.1 per
 * frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Scenes;

// The engine's state is shared: the tests run in turn, each loading its scene.
public class GameTests
{
    /// <summary>
    /// Holds every line written since the class was set up, across all tests, so checks on it use
    /// Contains or EndsWith.
    /// </summary>
    static StringWriter console = new StringWriter();

    static GameTests()
    {
        Console.SetOut(console);
        Scenes.Start();
    }

    static T Find<T>() => UnityEngine.Object.FindAnyObjectByType<T>();

    [Fact]
    public void MenuPlaysTheFirstLevelReturnsAndExits()
    {
        Command("load Menu");
        Assert.StartsWith("scene 1 ", Command("play"));
        // The menu has no Player, so the whole line is just the scene index.
        Assert.Equal("scene 0", Command("menu"));
        Command("exit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void PlayerWalksTurnsAndJumpsOnlyFromTheGround()
    {
        Command("load Level1");
        Assert.Contains("player (5.00, 0.50, 0.00) darah 100.0 walk", Command("right 1"));
        // Walking right leaves localScale.x at -1.
        Assert.Equal(-1, Find<Player>().transform.localScale.x);
        Assert.Contains("jump", Command("jump 0.3"));
        // The second jump is pressed while still in the air after 0.3 s. After 1.5 s more, the
        // player stands at y 0.50, idle, at the same x.
        Assert.Contains("player (5.00, 0.50, 0.00) darah 100.0 idle", Command("jump 1.5"));
    }

    [Fact]
    public void PunchesHitTheGoblinOnceEachUntilItDies()
    {
        Command("load Level1");
        // At x -1 the goblin's box spans -1.5 to -0.5, so it contains the punch point at -0.7.
        Find<Goblin>().transform.position = new Vector3(-1, 0.5f, 0);
        Assert.Contains("punch | goblin hp 200 Takedamage", Command("punch"));
        // A second punch right away leaves hp unchanged, while the first took 250 down to 200.
        Assert.Contains("goblin hp 200", Command("punch"));
        Assert.Contains("player (0.00,", Command("right 0.1"));
        Command("wait 0.3");
        Command("punch 0.3");
        Command("punch 0.3");
        Command("punch 0.3");
        Command("punch 0.3");
        Assert.Contains("goblin hp 0 Death", Command("punch"));
        Assert.Contains("monster defeated", console.ToString());
        // The dead goblin is removed within one second, so the line reports it gone.
        Assert.Contains("goblin gone", Command("wait 1"));
    }

    [Fact]
    public void GoblinChasesAttacksAndStopsWhenThePlayerIsDead()
    {
        Command("load Level1");
        Player player = Find<Player>();
        Assert.Contains("goblin hp 250 idle", Command("wait 0.02"));
        // At x 11 the player is to the right of the goblin at x 8, which starts running and turns
        // to localScale.x -1.
        player.transform.position = new Vector3(11, 0.5f, 0);
        Assert.Contains("goblin hp 250 Run", Command("wait 0.02"));
        Assert.Equal(-1, Find<Goblin>().transform.localScale.x);
        player.transform.position = Find<Goblin>().transform.position;
        // One second of contact takes darah from 100 to 70.6.
        Assert.Contains("darah 70.6 idle | goblin hp 250 attack", Command("wait 1"));
        player.darah = 0;
        Assert.Contains("death | goblin hp 250 idle", Command("wait 0.02"));
    }

    [Fact]
    public void SpikesHurtAndFallingKillsThePlayerAndLoadsTheFirstLevel()
    {
        Command("load Level2");
        Player player = Find<Player>();
        // After 50 frames left, the player is at x -5, overlapping the Enemy-tagged trigger at x
        // -4; darah drops by 20.
        Assert.Contains("darah 80.0", Command("left 1"));
        // Three more seconds left carry the player past the floor's edge at x -10.
        Assert.Contains("death", Command("left 3"));
        Assert.True(player.GetComponent<Animator>().bools["IsDead"]);
        Assert.False(player.GetComponent<Collider2D>().enabled);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic);
        // One second after death, index 1 is rebuilt with the player back at the origin.
        Assert.StartsWith("scene 1 | player (0.00, 0.50, 0.00)", Command("wait 1"));
    }

    [Fact]
    public void ControllerOutlivesScenesAndTheFinishLoadsTheNextLevel()
    {
        ControllerScript first = ControllerScript.instance;
        Command("load Level1");
        // A 1-wide player at x 19 spans up to 19.5, which meets the finish box spanning 19.5 to
        // 20.5; touching edges count.
        Find<Player>().transform.position = new Vector3(19, 0.5f, 0);
        Assert.StartsWith("scene 2 ", Command("wait 0.02"));
        // Finishing Level2 asks for index 3, which is logged as an error, and the scene stays 2.
        Find<Player>().transform.position = new Vector3(19, 0.5f, 0);
        Command("wait 0.04");
        Assert.Single(Engine.objects, o => o.GetComponent<ControllerScript>());
        Command("load Nowhere");
        Assert.Contains("index 3 is not in the build settings.\nError: Scene 'Nowhere'", console.ToString());
        Assert.StartsWith("scene 2 ", Command("wait 0.02"));
        Assert.Same(first, ControllerScript.instance);
    }

    [Fact]
    public void CameraEasesTowardThePlayerAndGizmoDrawsThePunchCircle()
    {
        Command("load Level1");
        Find<Player>().transform.position = new Vector3(10, 0.5f, 0);
        // After one frame the camera has moved only part way, to between 0.1 and 0.99 in x.
        Assert.Matches(@"camera \(0\.[1-9]", Command("wait 0.02"));
        Assert.EndsWith("camera (10.00, 1.50, -10.00)", Command("wait 5"));
        Command("gizmos");
        // The punch point is at 10 - 0.7 = 9.30, and the radius is 0.5.
        Assert.EndsWith("gizmo: red wire sphere at (9.30, 0.50, 0.00) radius 0.5\n", console.ToString());
    }
}
