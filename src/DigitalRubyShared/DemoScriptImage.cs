using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script for the various image gesture demos
    /// </summary>
    public class DemoScriptImage : MonoBehaviour
    {
        /// <summary>
        /// Image recognizer script, will be set to automatic
        /// </summary>
        public FingersImageGestureHelperComponentScript ImageScript;

        /// <summary>
        /// Particle system to show on image match
        /// </summary>
        public ParticleSystem MatchParticleSystem;

        /// <summary>
        /// Audio source to play on match
        /// </summary>
        public AudioSource AudioSourceOnMatch;
    }
}
