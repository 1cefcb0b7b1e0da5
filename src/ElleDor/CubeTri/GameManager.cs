using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using ElleDor.EasyEasing;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Main controller for the game
    /// It handles all game related events, wall generator etc
    /// </summary>
    public class GameManager : ManagerBase
    {
        /// <summary>
        /// Direction values are what checkSwipe maps swipe vectors to; none means no pending swipe.
        /// </summary>
        [HideInInspector]
        public enum Direction { none, up, down, left, right };
        [HideInInspector]
        public enum GameState { menu, game, over, exit };
        // direction vectors
        private Vector3 direction = Vector3.zero;
        /// <summary>
        /// startPosition is never reassigned, so every run's track begins at the origin.
        /// </summary>
        private Vector3 startPosition = Vector3.zero;
        private Vector3 actualPosition = Vector3.zero;
        /// <summary>
        /// Swipe vectors are compared by equality in checkSwipe, so these must match the exact
        /// vectors SwipeInput reports.
        /// </summary>
        private Vector3 down = new Vector3(0f, 0f, -1f);
        private Vector3 up = new Vector3(0f, 0f, 1f);
        private Vector3 right = new Vector3(1f, 0f, 0f);
        private Vector3 left = new Vector3(-1f, 0f, 0f);

        // needs for wall generation
        private int wallCount;
        /// <summary>
        /// Spacing between tiles; each new tile is placed one offset further along direction.
        /// </summary>
        private float offset = 1f;
        /// <summary>
        /// Declared but not read anywhere.
        /// </summary>
        private int obstaclePosition = 0;

        // wall generator public settings
        public int minWallCount = 5;
        /// <summary>
        /// Upper bound is exclusive for integer Random.Range, so with 5 and 9 a wall has 5 to 8
        /// tiles.
        /// </summary>
        public int maxWallCount = 9;
        /// <summary>
        /// Tile index, counted down by wallCount, where the gate goes; setGatePosition overwrites
        /// it.
        /// </summary>
        public int gateOnWall = 2;
        /// <summary>
        /// The generator keeps the buffer topped up to this many tiles ahead of the player.
        /// </summary>
        public int tilesInAdvance = 10;
        public float playerSpeed = 0.3f;
        /// <summary>
        /// Delay between generator ticks; short in the menu to fill the buffer fast, raised to 0.2
        /// once a run starts.
        /// </summary>
        private float generatingTime = 0.01f;

        // prefabs for wall tiles
        public GameObject wallObject;
        public GameObject wallCurveObject;

        public Camera mainCam;
        public Color[] BgColors;
        public GameObject menuPanel;
        public GameObject gameOverPanel;
        public GameObject scorePanel;
        public Color[] colors;
        public Color checkGateColor;
        public Color playerFormColor;
        public bool colorMode = true;

        [HideInInspector]
        public GameState gameState;
        [HideInInspector]
        public Direction moveDir;

        /// <summary>
        /// actColor and actForm advance together on every tap, so switching mode mid-run keeps them
        /// in step.
        /// </summary>
        private COLOR actColor;
        private FORM actForm;
        /// <summary>
        /// Ordered buffer of live tiles; index 0 is the tile the player just left, index 1 is the
        /// next target.
        /// </summary>
        private List<GameObject> wallTiles;
        private GameObject actualTile;
        private bool gameCanStart;
        private InterstitialAd interstitial;
        /// <summary>
        /// Starts false, so the first game over only arms the flag and ads appear from the second
        /// one.
        /// </summary>
        private bool ShowAd;

        public Text gemsText;
        public Text scoreText;
        public Text bestScoreText;
        public Text gamesPlayedText;
        public Text gameOverBestScoreText;
        private float actualPlayerSpeed;

        void Awake()
        {
            menuPanel.SetActive(true);
            gameOverPanel.SetActive(false);
            gameCanStart = false;
            gameState = GameState.menu;
            wallTiles = new List<GameObject>();
            actColor = COLOR.red;
            actForm = FORM.cube;

            // Loading starts at once so an ad can be ready by the time a run ends.
            RequestInterstitial();
        }

        // Use this for initialization
        void Start()
        {
            scorePanel.SetActive(false);
            scoreManager.clearScore();
            // Subscribed here and never removed; a destroyed GameManager would keep receiving
            // swipes.
            SwipeInput.swipeInput.OnSwipe += checkSwipe;
            gameState = GameState.menu;
            setup();
            // Runs for the object's lifetime and keeps filling the buffer, in the menu and during
            // play.
            StartCoroutine(generateCubes());
        }

        /// <summary>
        /// wall generation logic
        /// </summary>
        IEnumerator generateCubes()
        {
            // Generation and the "ready" flag are both tied to buffer size: a run can start only
            // after tilesInAdvance tiles exist.
            while (true)
            {
                yield return new WaitForSeconds(generatingTime);
                if (wallTiles.Count < tilesInAdvance)
                {
                    generateRaceTrack();
                }
                if (wallTiles.Count >= tilesInAdvance)
                {
                    gameCanStart = true;
                }
            }
        }

        //reset all component to start position
        void resetGame()
        {
            // Only ask for a new ad if the previous one is not already loaded, to avoid replacing
            // a ready ad.
            if (!interstitial.IsLoaded())
            {
                interstitial.Destroy();
                RequestInterstitial();
            }

            // Back to fast generation so the menu buffer refills quickly before the next Play.
            generatingTime = 0.01f;
            gameCanStart = false;
            actColor = COLOR.red;
            actForm = FORM.cube;
            playerManager.resetPlayer();
            cameraManager.resetCamera();
            scoreManager.clearScore();
            menuPanel.SetActive(true);
            gameOverPanel.SetActive(false);
            scorePanel.SetActive(false);
            gameState = GameState.menu;
            // Old tiles are destroyed before setup so the new track starts from startPosition on
            // an empty buffer.
            foreach (GameObject g in wallTiles)
            {
                Destroy(g);
            }
            wallTiles.Clear();
            setup();
        }

        /// <summary>
        /// initialize game setup
        /// </summary>
        void setup()
        {
            direction = left;
            // gateOnWall=100 from setGatePosition(false) keeps the first straight wall gateless,
            // since wallCount never reaches 100.
            calculateWallLength();
            setGatePosition(false);
            actualPosition = startPosition;
            actualPlayerSpeed = playerSpeed;
        }

        /// <summary>
        /// callback function from Swipe input
        /// </summary>
        /// <param name="direction">vector of swipe direction</param>
        public void checkSwipe(Vector3 direction)
        {
            // Cleared first so an unmatched vector leaves no stale direction.
            moveDir = Direction.none;

            if (direction == down)
            {
                moveDir = Direction.down;
            }
            if (direction == up)
            {
                moveDir = Direction.up;
            }
            if (direction == left)
            {
                moveDir = Direction.left;
            }
            if (direction == right)
            {
                moveDir = Direction.right;
            }
        }

        void Update()
        {
            switch (gameState)
            {
                case GameState.menu:
                    bestScoreText.text = scoreManager.getHiScore().ToString("D3");
                    gamesPlayedText.text = scoreManager.getGamesPlayed().ToString("D3");
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        gameState = GameState.exit;
                        exitGame();
                    }
                    break;

                case GameState.game:
                    // Taps on UI elements must not also cycle the player's colour or form.
                    if (EventSystem.current.IsPointerOverGameObject())
                    {
                        return;
                    }
                    scoreText.text = scoreManager.getScore().ToString();
                    gemsText.text = scoreManager.getGemsCollected().ToString();
                    if (moveDir == Direction.right || Input.GetMouseButtonDown(0))
                    {
                        // Wraps with colors.Length, so COLOR must have at least as many values as
                        // the colors array; with 3 colours red→green→blue→red.
                        actColor = (COLOR)(((int)actColor + 1) % colors.Length);
                        // Forms always cycle through three values regardless of the colors array.
                        actForm = (FORM)(((int)actForm + 1) % 3);
                        if (colorMode)
                        {
                            playerManager.setPlayerColor(actColor);
                        }
                        else
                        {
                            playerManager.setPlayerForm(actForm);
                        }
                    }
                    // A swipe counts for one frame only.
                    moveDir = Direction.none;
                    break;

                case GameState.over:
                    scoreText.text = scoreManager.getScore().ToString();
                    gemsText.text = scoreManager.getGemsCollected().ToString();
                    gameOverBestScoreText.text = scoreManager.getHiScore().ToString();
                    break;

            }
        }

        /// <summary>
        /// generate new cubes
        /// </summary>
        void generateRaceTrack()
        {
            // wallCount reaching 0 ends a wall: turn, pick a new length and gate, and start with a
            // curve tile.
            if (wallCount == 0)
            {
                changeDirection();
                calculateWallLength();
                setGatePosition(true);
                generateRaceTrackSegment(true);
            }
            else
            {
                generateRaceTrackSegment(false);
            }
            // Decrements after placing, so a wall of length n yields the curve plus n straight
            // tiles before the next turn.
            wallCount--;
        }

        /// <summary>
        /// generate new cube
        /// </summary>
        void generateRaceTrackSegment(bool curve)
        {
            //generate curve wall or straight wall
            if (curve)
            {
                // Curve rotation depends on the new direction, since changeDirection has already
                // run.
                if (direction == left)
                {
                    actualTile = Instantiate(wallCurveObject, actualPosition, Quaternion.Euler(new Vector3(0, -90, 0))) as GameObject;
                }
                else
                {
                    actualTile = Instantiate(wallCurveObject, actualPosition, Quaternion.Euler(new Vector3(0, 90, 0))) as GameObject;
                }
            }
            else
            {
                if (direction == left)
                {
                    actualTile = Instantiate(wallObject, actualPosition, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
                }
                else
                {
                    actualTile = Instantiate(wallObject, actualPosition, Quaternion.Euler(new Vector3(0, 90, 0))) as GameObject;
                }
                // Compared against the count before this call's decrement, so the gate sits
                // gateOnWall tiles before the next turn.
                if (wallCount == gateOnWall)
                {
                    //add one gate
                    actualTile.GetComponent<WallManager>().Activate();
                }
            }
            //add wall to tile buffer
            wallTiles.Add(actualTile);

            // Advances after adding, so the next tile is placed one step further in the current
            // direction.
            actualPosition += (offset * direction);
        }

        /// <summary>
        /// change direction
        /// </summary>
        void changeDirection()
        {
            // The track only alternates between left and up, giving a staircase that never loops
            // back onto itself.
            if (direction == left)
            {
                direction = up;
            }
            else
            {
                direction = left;
            }
        }

        /// <summary>
        /// random calculate wall length
        /// </summary>
        void calculateWallLength()
        {
            // Exclusive upper bound: results run from minWallCount to maxWallCount - 1.
            wallCount = UnityEngine.Random.Range(minWallCount, maxWallCount);
        }

        /// <summary>
        /// random determination open gate
        /// </summary>
        /// <param name="setGate">set new open gate</param>
        void setGatePosition(bool setGate)
        {
            if (setGate)
            {
                // With wallCount 5 this is Range(3,4) and always 3; wallCount must be at least 5
                // or the range is empty or reversed.
                gateOnWall = UnityEngine.Random.Range(3, wallCount - 1);
            }
            else
            {
                // A value wallCount never equals, so no gate is placed on this wall.
                gateOnWall = 100;
            }
        }

        /// <summary>
        /// user click on color type play button
        /// </summary>
        public void OnPlayColorClicked()
        {
            colorMode = true;
            OnPlayClicked();
        }

        /// <summary>
        /// user click on form type play button
        /// </summary>
        public void OnPlayFormClicked()
        {
            colorMode = false;
            OnPlayClicked();
        }

        /// <summary>
        /// user click on play button
        /// </summary>
        public void OnPlayClicked()
        {
            mainCam.backgroundColor = BgColors[UnityEngine.Random.Range(0, BgColors.Length)];
            //first need generate a bit of tiles before start
            if (gameCanStart)
            {
                // Slower ticks during play keep the buffer roughly level as tiles are removed.
                generatingTime = 0.2f;

                gameState = GameState.game;
                
                scoreManager.addGamesPlayed();

                playerManager.Activate();
                menuPanel.SetActive(false);
                scorePanel.SetActive(true);
                soundManager.PlayMusicGame();
                // do the player dropping animation 
                easyEasing.MoveTo(playerManager.gameObject, easyEasing.Params(
                   "easeType", "easeOutBounce",
                    "position", playerManager.getStartPosition(),
                    "duration", 0.5f,
                    "onComplete", "OnPlayerBounceComplete",
                    "onCompleteTarget", this.gameObject));
            }
        }

        /// <summary>
        /// Callback function called when player bounce animation is complete.
        /// Start camera following actual player
        /// Start player going forward
        /// </summary>
        public void OnPlayerBounceComplete()
        {
            cameraManager.followPlayer();
            playerMove();
        }

        public void playerMove()
        {
            // do the player moving into first path of the trace
            easyEasing.MoveTo(playerManager.gameObject, easyEasing.Params(
                 "easeType", "Linear",
                 "position", wallTiles[1].transform.position + new Vector3(0, 0.7f, 0),
                 "duration", actualPlayerSpeed,
                 "onComplete", "OnPlayerMoveComplete",
                 "onCompleteTarget", this.gameObject
             ));
        }

        /// <summary>
        /// Callback function called when player moving animation is complete
        /// In this moment requesting next player movement
        /// Every 5th score, game will be harder
        /// </summary>
        public void OnPlayerMoveComplete()
        {
            // Stops the move loop once the game is over, so the player halts after the current
            // step.
            if (gameState == GameState.game)
            {
                // this is animation for row of walls in front of player
                wallTiles[0].GetComponent<WallManager>().AnimateWallOut();
                // Removing the passed tile shifts the next target to index 1 and lets the
                // generator add one more.
                wallTiles.RemoveAt(0);

                // decreasing player speed forAI hardness, down to one generator tick a step
                actualPlayerSpeed = Math.Max(generatingTime, playerSpeed - 0.01f * (scoreManager.getScore() / 5));

                playerMove();
            }
        }

        /// <summary>
        /// return Unity3D Color representation
        /// </summary>
        /// <param name="color">index of the color</param>
        /// <returns>Color of wall</returns>
        public Color getColor(int color)
        {
            return colors[color];
        }

        /// <summary>
        /// return color of open gate
        /// </summary>
        public Color getCheckedColor()
        {
            return checkGateColor;
        }

        public Color getPlayerFormColor()
        {
            return playerFormColor;
        }

        /// <summary>
        /// Player choose oposit color/ form
        /// Using SoundManager instance playMissSound and Etc function for update interface and playing sounds
        /// Camera Field of View animation using EasyEasing
        /// </summary>
        public void gameOver()
        {

            // Ads alternate: shown on one game over, armed on the next, and ShowInterstitial only
            // clears the flag if an ad was shown.
            if (ShowAd)
            {
                ShowInterstitial();
            }
            else {
                ShowAd = true;
            }
            gameState = GameState.over;
            soundManager.playMissSound();
            soundManager.PlayMenuMusic();
            // Field of view bounces from 40 to 15; the game-over panel appears only when it
            // finishes.
            easyEasing.ValueTo(Camera.main.gameObject, easyEasing.Params(
                  "easeType", "easeOutBounce",
                  "from", 40f,
                  "to", 15f,
                  "duration", 1f,
                  "onUpdate", "OnCameraBounceUpdate",
                  "onUpdateTarget", this.gameObject,
                  "onComplete", "OnCameraBounceComplete",
                  "onCompleteTarget", this.gameObject
                 ));
        }

        public void OnCameraBounceUpdate(float value)
        {
            Camera.main.fieldOfView = value;
        }

        public void OnCameraBounceComplete()
        {
            gameOverPanel.SetActive(true);
        }

        /// <summary>
        /// Replay button clicked
        /// </summary>
        public void OnReplayClicked()
        {
            resetGame();
        }

        /// <summary>
        /// get actual gamemode color or form
        /// </summary>
        public bool getColorGame()
        {
            return colorMode;
        }
        

        /// <summary>
        /// Click on Exit button
        /// Close application
        /// </summary>
        public void exitGame()
        {
            Application.Quit();
        }



        private void RequestInterstitial()
        {
            string unitId = "ca-app-pub-0000000000000000/0000000000";
            this.interstitial = new InterstitialAd(unitId);
            AdRequest request = new AdRequest.Builder().Build();
            this.interstitial.LoadAd(request);
        }

        private void ShowInterstitial()
        {
            // If no ad is loaded, ShowAd stays true and the next game over tries again.
            if (this.interstitial.IsLoaded())
            {
                ShowAd = false;
                this.interstitial.Show();
            }
        }
    }
}
