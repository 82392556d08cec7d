using UnityEngine;

namespace SytaVex {
    /// <summary>
    /// Holds the game's two audio sources; Instance is set when it wakes.
    /// </summary>
    public class MasterAudioManager : MonoBehaviour
    {
        public static MasterAudioManager Instance { get; private set; }

        public AudioSource m_audioSource;
        public AudioSource ButtonSource;

        void Awake()
        {
            Instance = this;
        }
    }
}
