/*
 * Builds the scene in code and fills every public field that GameManager and SoundManager read.
 * Objects become roots in the order they are created, and Engine runs frames in that same order.
 * The two wall templates are taken out of the scene with Engine.Prefab, so only their Instantiate
 * copies get frames. Wall, Text and Child are small helpers that make named children under a
 * parent, which is how the scripts and Program later find them with FindChild.
 */
using UnityEngine;
using UnityEngine.UI;
using ElleDor.CubeTri;
using ElleDor.GUI;

/// <summary>
/// The game's scene, built in code as the engine would load it, with every public field that the
/// scripts read. There is no art or sound here: clips are blank placeholders.
/// </summary>
public static class Scene
{
    public static GameManager Build()
    {
        // Clearing first means a second Build starts with no roots, time at zero, and PlayerPrefs
        // read again from their file.
        Engine.Clear();
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(5f, 8f, -5f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.fieldOfView = 40f;
        // CameraManager's Start records this camera's field of view, 40, as the value that
        // resetCamera restores.
        cameraObject.AddComponent<CameraManager>();

        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        // Copies keep each child's activeSelf, so every instantiated wall starts with all three
        // gates hidden.
        game.wallObject = Engine.Prefab(Wall("wallObject", "cubeGate", "sphereGate", "tetraGate"));
        game.wallCurveObject = Engine.Prefab(Wall("wallCurveObject"));
        game.mainCam = camera;
        game.BgColors = new[] { new Color(0.1f, 0.2f, 0.3f), new Color(0.3f, 0.2f, 0.1f), new Color(0.2f, 0.3f, 0.1f) };
        game.menuPanel = new GameObject("menuPanel");
        game.gameOverPanel = new GameObject("gameOverPanel");
        game.scorePanel = new GameObject("scorePanel");
        // The order must match COLOR (red, green, blue), because Program.Player turns an index
        // into this array into a COLOR.
        game.colors = new[] { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f) };
        // Must differ from every entry in colors so that Program.Gate can tell passed gates from
        // open ones.
        game.checkGateColor = new Color(1f, 1f, 1f);
        game.playerFormColor = new Color(1f, 1f, 0f);
        // Each text is a child of its panel and starts as "0".
        game.gemsText = Text(game.scorePanel, "gemsText");
        game.scoreText = Text(game.scorePanel, "scoreText");
        game.bestScoreText = Text(game.menuPanel, "bestScoreText");
        game.gamesPlayedText = Text(game.menuPanel, "gamesPlayedText");
        game.gameOverBestScoreText = Text(game.gameOverPanel, "gameOverBestScoreText");

        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerManager>();
        // The player's collider is not a trigger; Engine reports a touch only when at least one of
        // the pair is, which the gates provide.
        player.AddComponent<Collider>();
        foreach (string avatar in new[] { "PlayerAvatarCube", "PlayerAvatarSphere", "PlayerAvatarTetra" })
        {
            // These names must match the list Program.Player searches; the Renderer carries the
            // material whose colour is read back.
            Child(player, avatar).AddComponent<Renderer>();
        }

        new GameObject("ScoreManager").AddComponent<ScoreManager>();
        GameObject soundObject = new GameObject("SoundManager");
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        // Four separate sources, so effects and music each keep their own clip and playing flag.
        sound.audioSource = soundObject.AddComponent<AudioSource>();
        sound.audioSource2 = soundObject.AddComponent<AudioSource>();
        sound.audioSource3 = soundObject.AddComponent<AudioSource>();
        sound.musicSource = soundObject.AddComponent<AudioSource>();
        // Clips carry only a name, which PlayOneShot prints and Status shows for the music.
        sound.moveSound = new AudioClip { name = "moveSound" };
        sound.gemCollectSound = new AudioClip { name = "gemCollectSound" };
        sound.missSound = new AudioClip { name = "missSound" };
        sound.gameMusic = new AudioClip { name = "gameMusic" };
        sound.menuMusic = new AudioClip { name = "menuMusic" };
        sound.gameOverMusic = new AudioClip { name = "gameOverMusic" };

        new GameObject("SwipeInput").AddComponent<SwipeInput>();
        new GameObject("ButtonFacebook").AddComponent<ButtonFacebook>();
        new GameObject("ButtonRate").AddComponent<ButtonRate>();
        return game;
    }

    /// <summary>
    /// A wall tile with its inactive gates, each drawn and a trigger.
    /// </summary>
    static GameObject Wall(string name, params string[] gates)
    {
        GameObject wall = new GameObject(name);
        wall.AddComponent<WallManager>();
        foreach (string gate in gates)
        {
            GameObject child = Child(wall, gate);
            child.AddComponent<Renderer>();
            // Gates are triggers so that the player's plain collider can touch them.
            child.AddComponent<Collider>().isTrigger = true;
            child.SetActive(false);
        }
        return wall;
    }

    static Text Text(GameObject panel, string name)
    {
        Text text = Child(panel, name).AddComponent<Text>();
        text.text = "0";
        return text;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Setting a parent takes the child out of Engine.roots, so only top-level objects stay
        // roots.
        child.transform.parent = parent.transform;
        return child;
    }
}
