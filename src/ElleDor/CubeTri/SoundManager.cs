/*
 * Plays background music on one AudioSource and short effects on three others. Misses, moves and
 * gem pickups each have their own channel, so stopping one effect never cuts another. Start begins
 * the menu music. GameManager switches to game music when play starts, and to menu music on game
 * over.
 */
using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Manager for Sound playing
    /// </summary>
    public class SoundManager : ManagerBase
    {
        // sound clips
        public AudioClip moveSound;
        public AudioClip gemCollectSound;
        public AudioClip missSound;
        public AudioSource audioSource;
        public AudioSource audioSource2;
        public AudioSource audioSource3;

        public AudioClip gameMusic;
        public AudioClip menuMusic;
        public AudioClip gameOverMusic;

        public AudioSource musicSource;

        public void Start()
        {
            PlayMenuMusic();
        }

        public void PlayMenuMusic()
        {
            // Menu and game tracks loop; the game-over track plays once and at a higher volume.
            PlayMusic(menuMusic, true, .175f);
        }

        public void PlayMusicGame()
        {
            PlayMusic(gameMusic, true, .15f);
        }

        public void PlayGameOverMusic()
        {
            PlayMusic(gameOverMusic, false, 0.3f);
        }

        /// <summary>
        /// Stops the current track before the clip is swapped, then applies the new loop flag and
        /// volume before Play.
        /// </summary>
        void PlayMusic(AudioClip clip, bool isLooping, float volume)
        {
            if (musicSource != null && musicSource.clip != null)
            {
                musicSource.Stop();
            }
            musicSource.clip = clip;
            musicSource.loop = isLooping;
            musicSource.volume = volume;
            musicSource.Play();
        }

        /// <summary>
        /// play missed audioclip
        /// </summary>
        public void playMissSound()
        {
            //next sound channell
            playSound3(missSound, 0.4f);
        }

        /// <summary>
        /// play player move audioclip
        /// </summary>
        public void playMoveSound()
        {
            // Move sounds use the second source, misses the third and gems the first.
            playSound2(moveSound, 0.4f);
        }

        /// <summary>
        /// play gem collectiong audioclip
        /// </summary>
        public void playGemSound()
        {
            playSound(gemCollectSound, 0.4f);
        }

        /// <summary>
        /// Stop cuts any one-shot still playing on this source, so a rapid repeat restarts the
        /// effect instead of layering it. The source volume scales the PlayOneShot clip.
        /// </summary>
        public void playSound(AudioClip audioClip, float volume)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
            audioSource.volume = volume;
            audioSource.PlayOneShot(audioClip);
        }

        public void playSound2(AudioClip audioClip, float volume)
        {
            if (audioSource2 != null)
            {
                audioSource2.Stop();
            }
            audioSource2.volume = volume;
            audioSource2.PlayOneShot(audioClip);
        }

        public void playSound3(AudioClip audioClip, float volume)
        {
            if (audioSource3 != null)
            {
                audioSource3.Stop();
            }
            audioSource3.volume = volume;
            audioSource3.PlayOneShot(audioClip);
        }


    }
}
