/*
 * Plays clips from a G2_AudioBank on its own AudioSource, either through direct PlayMusic calls
 * or, when _audioBankEvents is on, by listening on G2_EventManager for every key in the bank, so
 * that triggering an event named like a sound plays that sound. Awake supplies the source and the
 * bank before OnEnable subscribes, and OnDisable removes the same listeners.
 */
using RalvoTor.Utilities.Events;
using UnityEngine;

namespace ALLATRO
{
    public class G2_MusicManager : MonoBehaviour
    {
        /// <summary>
        /// Not serialized, so it starts null and Awake adds a fresh AudioSource.
        /// </summary>
        AudioSource _audioSource;

        public G2_AudioBank _audioBank;

        [SerializeField]
        bool _audioBankEvents = true;

        private void Awake()
        {
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }

            if (_audioBank == null)
            {
                _audioBank = GetComponent<G2_AudioBank>();
            }
        }


        private void OnEnable()
        {
            if(_audioBankEvents)
            {
                foreach(var sound in _audioBank.SoundBank)
                {
                    // The event key doubles as the clip name, because PlayEventMusic passes
                    // eventArgs.Key straight to PlayMusic.
                    G2_EventManager.StartListening(sound.Key, PlayEventMusic);
                }
            }
        }

        private void OnDisable()
        {
            if (_audioBankEvents)
            {
                foreach (var sound in _audioBank.SoundBank)
                {
                    G2_EventManager.StopListening(sound.Key, PlayEventMusic);
                }
            }
        }

        public void PlayEventMusic(UnityEventArgs<string> eventArgs)
        {
            PlayMusic(eventArgs.Key);
        }

        public void PlayMusic(string name)
        {
            AudioClip clip = null;
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }

            // An unknown name or a null clip leaves whatever is playing untouched. A hit stops the
            // current clip and starts the new one from its beginning.
            if (_audioBank.SoundBank.TryGetValue(name, out clip))
            {
                if (clip != null)
                {
                    _audioSource.Stop();
                    _audioSource.clip = clip;
                    _audioSource.Play();
                }
            }
        }

        public void FaidOut(float duration)
        {
            // Fades volume to 0 then stops, and puts the volume back for later PlayMusic calls.
            float volume = _audioSource.volume;
            SimpleTween.SimpleTweener.AddTween(() => _audioSource.volume, x => _audioSource.volume = x, 0, duration).OnCompleted(() => { _audioSource.Stop(); _audioSource.volume = volume; });
        }
    }
}
