/*
 * Plays one-shot clips through the AudioSource on the same object, which RequireComponent ensures
 * is there. Volume reads and writes that source's volume directly and stores nothing of its own.
 */
using AwesomeEngine.Core.Managers;
using UnityEngine;

namespace AwesomeEngine.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : Manager<AudioManager>
    {
        public AudioClip soundButton;
        public bool SoundEnabled = true;

        public float Volume
        {
            get { return GetComponent<AudioSource>().volume; }
            set { GetComponent<AudioSource>().volume = value; }
        }

        /// <summary>
        /// Plays nothing while sound is off.
        /// </summary>
        public void Play(AudioClip clip)
        {
            // PlayOneShot lets clips overlap on the one source.
            if (SoundEnabled && clip) GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
