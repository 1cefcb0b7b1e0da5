/*
 * Runs the game without a screen. Main builds the scene and runs one second of frames, then reads
 * commands until input ends or Application.Quit sets Engine.quit, printing a status line after
 * each one. Command turns each command into input: a press and release pointer pair, a direct call
 * to a button handler, an Escape key frame, or a run of idle frames. Every step goes through
 * Engine.Frame at a fixed 1/60 s. Status then reads the GameManager's fields and the scene back
 * into key=value pairs, and Player and Gate turn avatar and gate states into enum names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using ElleDor.CubeTri;
using ElleDor.GUI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. It builds the scene, runs the frame loop in game time and
/// takes one command a line from standard input, printing what the screen would show after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Fixed step for every frame; "wait 1" becomes Math.Round(1 / (1/60)) = 60 frames.
    /// </summary>
    const float frameTime = 1f / 60f;
    /// <summary>
    /// The press point. The 200-unit drags below are well over SwipeInput's 50-unit minimum, and
    /// the zero drag of "tap" stays under it, so a tap never swipes.
    /// </summary>
    static readonly Vector3 screenCentre = new Vector3(240f, 400f, 0f);
    // how far the pointer moves from press to release
    static readonly Dictionary<string, Vector3> drags = new Dictionary<string, Vector3>
    {
        ["tap"] = Vector3.zero,
        ["swipe left"] = new Vector3(-200f, 0f, 0f),
        ["swipe right"] = new Vector3(200f, 0f, 0f),
        ["swipe up"] = new Vector3(0f, 200f, 0f),
        ["swipe down"] = new Vector3(0f, -200f, 0f),
    };

    static void Main()
    {
        Scene.Build();
        // The first frames call Awake and Start on every component, so fields those methods set
        // are ready before the first typed command.
        Console.WriteLine(Command("wait 1"));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static string Command(string line)
    {
        GameManager game = Object.FindObjectOfType<GameManager>();
        // Splitting and rejoining collapses repeated, leading and trailing spaces, so "  swipe
        // left " still matches the key "swipe left".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        line = string.Join(" ", words);
        if (drags.TryGetValue(line, out Vector3 drag))
        {
            // Press and release go in separate frames so SwipeInput's Update sees each once; for
            // "swipe left" the drag is (-200,0,0), x dominates, and OnSwipe gets (-1,0,0).
            Engine.Frame(frameTime, press: true, pointer: screenCentre);
            Engine.Frame(frameTime, release: true, pointer: screenCentre + drag);
        }
        else if (line == "play color" || line == "play form" || line == "replay")
        {
            // a button is only there while its panel is shown
            if (!(line == "replay" ? game.gameOverPanel : game.menuPanel).activeSelf)
            {
                return "not on screen: " + line;
            }
            // The handler is called directly rather than through pointer input, and one frame
            // follows so components react to the new state.
            Action click = line == "replay" ? game.OnReplayClicked : line == "play color" ? game.OnPlayColorClicked : game.OnPlayFormClicked;
            click();
            Engine.Frame(frameTime);
        }
        else if (line == "escape")
        {
            // Input.key is reset on every frame, so GetKeyDown(Escape) is true for this one frame
            // only.
            Engine.Frame(frameTime, KeyCode.Escape);
        }
        else if (line == "facebook")
        {
            // This and "rate" run no frame; the status shows the state as the call left it.
            Object.FindObjectOfType<ButtonFacebook>().OnFacebookClicked();
        }
        else if (line == "rate")
        {
            Object.FindObjectOfType<ButtonRate>().OnRatingClicked();
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The count is rounded: "wait 0.5" runs 30 frames, "wait 0.01" rounds 0.6 up to 1, and
            // zero or negative waits run none. The invariant culture makes "0.5" parse whatever
            // the system locale.
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                Engine.Frame(frameTime);
            }
        }
        else
        {
            // Unknown commands and waits with a number that does not parse return without running
            // a frame.
            return "unknown command: " + line;
        }
        return Status(game);
    }

    static string Status(GameManager game)
    {
        AudioSource music = Object.FindObjectOfType<SoundManager>().musicSource;
        // Only active panels are listed, always in the order menu, score, game over.
        string panels = string.Join(",", new[] { game.menuPanel, game.scorePanel, game.gameOverPanel }.Where(p => p.activeSelf).Select(p => p.name));
        // While the game-over panel is shown, "best" is read from its own text instead of the
        // menu's.
        return $"state={game.gameState} score={game.scoreText.text}"
            + $" best={(game.gameOverPanel.activeSelf ? game.gameOverBestScoreText : game.bestScoreText).text}"
            + $" played={game.gamesPlayedText.text} gems={game.gemsText.text} panels={panels}"
            + $" player={Player(game)} gate={Gate(game)} music={(music.isPlaying ? music.clip.name : "none")}";
    }

    /// <summary>
    /// The shown avatar's colour in colour mode, its form in form mode.
    /// </summary>
    static string Player(GameManager game)
    {
        Transform player = Object.FindObjectOfType<PlayerManager>().transform;
        string[] avatars = { "PlayerAvatarCube", "PlayerAvatarSphere", "PlayerAvatarTetra" };
        // The first active avatar wins. Its index follows FORM's order cube, sphere, tetra, which
        // is why the array order matters.
        for (int i = 0; i < avatars.Length; i++)
        {
            Transform avatar = player.FindChild(avatars[i]);
            if (avatar.gameObject.activeSelf)
            {
                Color color = avatar.GetComponent<Renderer>().material.color;
                // In colour mode the material colour is looked up in game.colors. A colour not in
                // that list gives index -1, which enum ToString prints as "-1".
                return game.getColorGame() ? ((COLOR)Array.IndexOf(game.colors, color)).ToString() : ((FORM)i).ToString();
            }
        }
        return "none";
    }

    /// <summary>
    /// What the first gate along the track that is not yet passed asks for.
    /// </summary>
    static string Gate(GameManager game)
    {
        // Roots keep creation order, so instantiated tiles are checked in the order they were
        // made; objects without a WallManager are skipped.
        foreach (GameObject tile in Engine.roots)
        {
            WallManager wall = tile.GetComponent<WallManager>();
            if (wall == null)
            {
                continue;
            }
            foreach (string name in new[] { "cubeGate", "sphereGate", "tetraGate" })
            {
                Transform gate = tile.transform.FindChild(name);
                // A gate counts as passed once its material colour equals checkGateColor, so the
                // first active gate with any other colour is the next one.
                if (gate != null && gate.gameObject.activeSelf && !gate.GetComponent<Renderer>().material.color.Equals(game.checkGateColor))
                {
                    // The answer comes from the wall's getColor or getForm, not from which gate
                    // child matched.
                    return game.getColorGame() ? wall.getColor().ToString() : wall.getForm().ToString();
                }
            }
        }
        return "none";
    }
}
