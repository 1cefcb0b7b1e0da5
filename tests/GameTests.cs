/*
 * Drives the whole game through Program.Command, which takes text commands such as tap, wait or a
 * button name and answers with a status line of space-separated key=value fields. Each test gets a
 * fresh scene, a deleted preferences file and a new console writer, so printed lines for sounds,
 * ads and opened addresses can be searched in output. Tiles, the score and the player are found by
 * scanning Engine's shared root objects, which is why parallel test runs are switched off.
 * PlayUntil acts as an autopilot that either aims for each gate or misses it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ElleDor.CubeTri;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, through the scene that the start builds and its commands.
/// </summary>
public class GameTests
{
    static readonly string[] gates = { "cubeGate", "sphereGate", "tetraGate" };
    readonly StringWriter output = new StringWriter();
    readonly GameManager game;

    public GameTests()
    {
        // A fixed file under the temp folder, deleted first, so the best score and games played
        // start at zero; the file is kept between Scene.Build calls inside one test, which the
        // best-score check relies on.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "cubetri-test-prefs.txt");
        File.Delete(PlayerPrefs.path);
        // Each test installs its own writer, so output holds only lines printed since this
        // constructor ran.
        Console.SetOut(output);
        game = Scene.Build();
        Program.Command("wait 1");
    }

    /// <summary>
    /// Splits on single spaces and demands exactly one field that starts with key and '=', throwing
    /// otherwise; for "state=menu score=0" and key score it returns "0". Values therefore cannot
    /// contain spaces, and panel lists come back comma-joined.
    /// </summary>
    static string Field(string status, string key) => status.Split(' ').Single(f => f.StartsWith(key + "=")).Substring(key.Length + 1);
    /// <summary>
    /// Tiles are the root objects that carry a WallManager, in Engine's root order.
    /// </summary>
    static List<GameObject> Tiles() => Engine.roots.Where(root => root.GetComponent<WallManager>() != null).ToList();
    static ScoreManager Score => Object.FindObjectOfType<ScoreManager>();
    static Transform Player => Object.FindObjectOfType<PlayerManager>().transform;

    // Plays on: taps while the player differs from the gate ahead (with match false: equals it).
    static string PlayUntil(Func<string, bool> done, bool match)
    {
        string status = Program.Command("wait 0");
        for (int i = 0; i < 3000 && !done(status); i++)
        {
            bool tap = Field(status, "state") == "game" && Field(status, "gate") != "none"
                && (Field(status, "player") == Field(status, "gate")) != match;
            status = Program.Command(tap ? "tap" : "wait 0.034");
        }
        return status;
    }

    /// <summary>
    /// Plays to lose and stops once the game over panel is listed, not merely on the over state.
    /// </summary>
    static string PlayToGameOverPanel() => PlayUntil(s => Field(s, "panels").Contains("gameOverPanel"), false);

    [Fact]
    public void Start_ShowsTheMenuOnTenTilesWithAGatelessFirstWall()
    {
        string status = Program.Command("wait 0");
        Assert.StartsWith("state=menu score=0 best=000 played=000 gems=0 panels=menuPanel player=none", status);
        Assert.EndsWith("music=menuMusic", status);
        Assert.Equal(10, Tiles().Count);
        // TakeWhile stops at the first tile with another name, so only the leading run of plain
        // wall tiles must have all three gates inactive.
        Assert.All(Tiles().TakeWhile(t => t.name == "wallObject(Clone)"),
            t => Assert.All(gates, g => Assert.False(t.transform.FindChild(g).gameObject.activeSelf)));
    }

    [Theory]
    [InlineData("play color")]
    [InlineData("play form")]
    public void PlayButton_StartsARunThatDropsThePlayerAndStepsFromTileToTile(string button)
    {
        GameObject first = Tiles()[0];
        string status = Program.Command(button);
        Assert.StartsWith("state=game", status);
        Assert.EndsWith("music=gameMusic", status);
        Assert.Equal(1, Score.getGamesPlayed());
        Assert.True(Player.position.y > 3f);

        Program.Command("wait 1.5");
        Assert.Equal(0.7f, Player.position.y);
        Assert.True(Player.position.x < -1f);
        Assert.DoesNotContain(first, Engine.roots);
        Assert.InRange(Tiles().Count, 9, 10);

        // a long run: each step stays as long as a generator tick, so the track ahead holds
        for (int i = 0; i < 200; i++) Score.addScore();
        Program.Command("wait 1");
        Assert.True(Tiles().Count >= 9);
    }

    [Theory]
    [InlineData("play color", "red", "green", "blue", "red")]
    [InlineData("play form", "cube", "sphere", "tetra", "cube")]
    public void Tap_CyclesTheColourInColourModeAndTheFormInFormMode(string button, params string[] cycle)
    {
        Program.Command(button);
        string status = Program.Command("wait 0.6");
        foreach (string expected in cycle)
        {
            Assert.Equal(expected, Field(status, "player"));
            status = Program.Command("tap");
        }
    }

    [Fact]
    public void MatchingGate_ScoresAndTurnsCheckGateColor_TheBestScoreOutlastsARestart()
    {
        Program.Command("play color");
        // Ends on the first point or when the run stops; the next assertion rules out the second
        // case.
        string status = PlayUntil(s => Field(s, "score") == "1" || Field(s, "state") != "game", true);
        Assert.StartsWith("state=game score=1", status);
        Assert.Equal(1, Score.getHiScore());
        Assert.Contains("sound: moveSound", output.ToString());
        Assert.Contains(Tiles(), t => gates.Any(g => t.transform.FindChild(g)?.GetComponent<Renderer>().material.color.Equals(game.checkGateColor) == true));

        // Rebuilding keeps the preferences file, so the best score comes back, shown padded to
        // three digits.
        Scene.Build();
        Assert.Contains("best=001", Program.Command("wait 1"));
    }

    [Fact]
    public void WrongGate_EndsTheRunAndBouncesTheCameraBeforeTheGameOverPanel()
    {
        Program.Command("play color");
        string status = PlayUntil(s => Field(s, "state") == "over", false);
        Assert.Contains("sound: missSound", output.ToString());
        Assert.EndsWith("music=menuMusic", status);
        Assert.Contains("panels=scorePanel ", status);
        // Right at the over state the field of view is still 40; 1.1 s later it has reached 15 and
        // the game over panel has joined the score panel.
        Assert.Equal(40f, Camera.main.fieldOfView);

        status = Program.Command("wait 1.1");
        Assert.Equal(15f, Camera.main.fieldOfView);
        Assert.Contains("best=0 played=000 gems=0 panels=scorePanel,gameOverPanel ", status);
    }

    [Fact]
    public void Ad_ShowsOnEverySecondGameOver()
    {
        for (int gameOver = 1; gameOver <= 3; gameOver++)
        {
            Program.Command("play color");
            PlayToGameOverPanel();
            // Integer division gives 0, 1 and 1 ads after the first, second and third game over.
            Assert.Equal(gameOver / 2, Regex.Matches(output.ToString(), "ad: interstitial").Count);
            Program.Command("replay");
            Program.Command("wait 1");
        }
    }

    [Fact]
    public void Camera_FollowsTheRunningPlayer()
    {
        Transform camera = Camera.main.transform;
        Program.Command("play color");
        Program.Command("wait 0.6");
        // The offset is taken once the run has started; a second later it must still match within
        // 0.001.
        Vector3 offset = camera.position - Player.position;
        Program.Command("wait 1");
        Assert.True(Player.position.x < -1f);
        Assert.True((camera.position - Player.position - offset).magnitude < 0.001f);
    }

    [Fact]
    public void Replay_BringsTheMenuBackOnAFreshTrackWithTheCameraAtItsStart()
    {
        Vector3 start = Camera.main.transform.position;
        Program.Command("play color");
        PlayToGameOverPanel();
        List<GameObject> runTiles = Tiles();

        string status = Program.Command("replay");
        Assert.StartsWith("state=menu score=0 best=000 played=001 gems=0 panels=menuPanel player=none", status);
        Assert.Equal(start, Camera.main.transform.position);
        Assert.Equal(40f, Camera.main.fieldOfView);
        Program.Command("wait 1");
        Assert.Equal(10, Tiles().Count);
        Assert.Empty(Tiles().Intersect(runTiles));
        Assert.Equal(Vector3.zero, Tiles()[0].transform.position);
    }

    [Theory]
    [InlineData("swipe left", GameManager.Direction.left)]
    [InlineData("swipe right", GameManager.Direction.right)]
    [InlineData("swipe up", GameManager.Direction.up)]
    [InlineData("swipe down", GameManager.Direction.down)]
    [InlineData("tap", GameManager.Direction.none)]
    public void Drag_ReachesGameManagerAsItsDirection_ATapAsNone(string command, GameManager.Direction direction)
    {
        // Each command alone sets moveDir; a tap with no drag leaves it none.
        Program.Command(command);
        Assert.Equal(direction, game.moveDir);
    }

    [Fact]
    public void Escape_InTheMenuQuits()
    {
        Program.Command("escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FacebookAndRate_OpenTheirAddresses()
    {
        Program.Command("facebook");
        Program.Command("rate");
        Assert.Contains("open: https://www.facebook.com/n/?exampleprofile", output.ToString());
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.app", output.ToString());
    }

    [Fact]
    public void UnknownCommandOrHiddenButton_SaysSoAndChangesNothing()
    {
        string before = Program.Command("wait 0");
        // Errors come back in place of a status line; an unchanged status afterwards shows that
        // nothing moved.
        Assert.Equal("unknown command: jump", Program.Command("jump"));
        Assert.Equal("not on screen: replay", Program.Command("replay"));
        Assert.Equal(before, Program.Command("wait 0"));
    }

    [Fact]
    public void Particle_IsGoneOneSecondAfterItSpawns()
    {
        GameObject particle = new GameObject("particle");
        particle.AddComponent<particleScript>();
        // Alive at 0.9 s and gone by 1.1 s, which puts its lifetime between the two.
        Program.Command("wait 0.9");
        Assert.Contains(particle, Engine.roots);
        Program.Command("wait 0.2");
        Assert.DoesNotContain(particle, Engine.roots);
    }

    [Fact]
    public void Gems_AreAddedUsedOnlyWhenEnoughAndKilled()
    {
        Score.addGems();
        Score.addGems();
        // Spending more gems than are held fails and keeps them; killGems zeroes the count, and
        // later gems count up from zero again.
        Assert.False(Score.useGems(3));
        Assert.Equal(2, Score.getGemsCollected());
        Assert.True(Score.useGems(2));
        Assert.Equal(0, Score.getGemsCollected());
        Score.addGems();
        Score.killGems();
        Assert.Equal(0, Score.getGemsCollected());
        Score.addGems();
        Assert.Equal(1, Score.getGemsCollected());
    }
}
