using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Score and etc persist storage
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        // actual score
        private int score = 0;
        // counter of collected gems
        private int gems;

        /// <summary>
        /// Keys are created with 0 if missing, so the reads below always see a stored value.
        /// </summary>
        void Start()
        {
            // initialize player prefs
            if (!PlayerPrefs.HasKey("HiScore"))
            {
                PlayerPrefs.SetInt("HiScore", 0);
            }
            if (!PlayerPrefs.HasKey("GamesPlayed"))
            {
                PlayerPrefs.SetInt("GamesPlayed", 0);
            }
            if (!PlayerPrefs.HasKey("GemsCollected"))
            {
                PlayerPrefs.SetInt("GemsCollected", 0);
            }
            score = 0;
            // The in-memory gem count is loaded from storage and becomes the base for addGems and
            // useGems.
            gems = PlayerPrefs.GetInt("GemsCollected");
        }

        /// <summary>
        /// clear only actual score
        /// </summary>
        public void clearScore()
        {
            score = 0;
        }

        /// <summary>
        /// return best score
        /// </summary>
        public int getHiScore()
        {
            return PlayerPrefs.GetInt("HiScore");
        }

        /// <summary>
        /// return collected gems
        /// </summary>
        public int getGemsCollected()
        {
           // Reads storage, not the gems field; the two agree only while all changes go through
           // this class.
           return PlayerPrefs.GetInt("GemsCollected");
        }

        /// <summary>
        /// reset stored collected gems
        /// </summary>
        public void killGems()
        {
            gems = 0;
            PlayerPrefs.SetInt("GemsCollected", 0);
        }
        
        /// <summary>
        /// return actual score
        /// </summary>
        public int getScore()
        {
            return score;
        }

        /// <summary>
        /// get played game
        /// </summary>
        public int getGamesPlayed()
        {
            return PlayerPrefs.GetInt("GamesPlayed");
        }

        /// <summary>
        /// add game to counter
        /// </summary>
        public void addGamesPlayed()
        {
            int games = PlayerPrefs.GetInt("GamesPlayed");
            // No PlayerPrefs.Save call here, so values are written to disk only when Unity saves
            // preferences.
            PlayerPrefs.SetInt("GamesPlayed", games + 1);
        }

        /// <summary>
        /// add 1 score
        /// check best score
        /// save to PlayerPrefs
        /// </summary>
        public void addScore()
        {
            score++;
            // The best score updates as soon as it is beaten, not at game over.
            if (score > PlayerPrefs.GetInt("HiScore"))
            {
                PlayerPrefs.SetInt("HiScore", score);
            }
        }

        /// <summary>
        /// add 1 gem
        /// save to PlayerPrefs
        /// </summary>
        public void addGems()
        {
            gems++;
            PlayerPrefs.SetInt("GemsCollected", gems);
        }

        /// <summary>
        /// return false if user collected not enough gems
        /// return true and subtract value of gems on starship value
        /// </summary>
        /// <param name="value">price of starship</param>
        public bool useGems(int value)
        {
            // Succeeds only with enough gems; otherwise nothing changes and false is returned.
            if(gems >= value)
            {
                gems = gems - value;
                PlayerPrefs.SetInt("GemsCollected", gems);
                return true;
            }
            return false;
        }
    }
}
