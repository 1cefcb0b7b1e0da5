/*
 * Gives each derived manager lazy, cached access to the scene's single manager components, so they
 * can reach one another without Inspector wiring. Each property runs FindObjectOfType the first
 * time it is read and keeps the result in its private field. Later reads return the cached
 * reference. GameManager, PlayerManager, SoundManager and WallManager derive from this class, and
 * each instance holds its own cache. ScoreManager is reached through the scoreManager property but
 * does not derive from it.
 */
using ElleDor.CubeTri;
using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Base class for getting another instances
    /// </summary>
    public class ManagerBase : MonoBehaviour
    {
        /// <summary>
        /// Backing fields for the properties below; each stays null until its property is first
        /// read.
        /// </summary>
        private GameManager _gameManager;
        private PlayerManager _playerManager;
        private SoundManager _soundManager;
        private ScoreManager _scoreManager;
        private CameraManager _cameraManager;
        private WallManager _wallManager;

        public GameManager gameManager
        {
            get
            {
                // Unity's overloaded equality treats a destroyed object as null, so a destroyed
                // manager triggers a fresh search; if none exists, FindObjectOfType returns null
                // and the search repeats on every read.
                if (_gameManager == null)
                {
                    _gameManager = FindObjectOfType<GameManager>();
                }
                return _gameManager;
            }
        }

        public PlayerManager playerManager
        {
            get
            {
                if (_playerManager == null)
                {
                    _playerManager = FindObjectOfType<PlayerManager>();
                }
                return _playerManager;
            }
        }

        public SoundManager soundManager
        {
            get
            {
                if (_soundManager == null)
                {
                    _soundManager = FindObjectOfType<SoundManager>();
                }
                return _soundManager;
            }
        }

        public ScoreManager scoreManager
        {
            get
            {
                if (_scoreManager == null)
                {
                    _scoreManager = FindObjectOfType<ScoreManager>();
                }
                return _scoreManager;
            }
        }

        public CameraManager cameraManager
        {
            get
            {
                if (_cameraManager == null)
                {
                    _cameraManager = FindObjectOfType<CameraManager>();
                }
                return _cameraManager;
            }
        }

        public WallManager wallManager
        {
            get
            {
                if (_wallManager == null)
                {
                    // When several WallManager tiles exist, whichever one FindObjectOfType returns
                    // first is cached.
                    _wallManager = FindObjectOfType<WallManager>();
                }
                return _wallManager;
            }
        }
    }
}
