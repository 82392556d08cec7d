using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo for swipe gestures; SwipeTouchCount sets the touches needed and SwipeMode sets how
    /// swipes end.
    /// </summary>
    public class DemoScriptSwipe : MonoBehaviour
    {
        /// <summary>
        /// Particle system on swipe
        /// </summary>
        public ParticleSystem SwipeParticleSystem;

        /// <summary>
        /// Number of touches needed for swipe
        /// </summary>
        public int SwipeTouchCount;

        /// <summary>
        /// Swipe mode
        /// </summary>
        public SwipeGestureRecognizerEndMode SwipeMode;

        /// <summary>
        /// Image to swipe
        /// </summary>
        public GameObject Image;
    }
}
