using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Move / rotate / scale / orbit an AR object using pan, pinch and rotate gestures. Double tap to reset rotation. Triple tap to destroy.
    /// </summary>
    public class FingersPanARComponentScript : MonoBehaviour
    {
        /// <summary>
        /// Camera, defaults to main camera
        /// </summary>
        public Camera Camera;

        /// <summary>
        /// Transform to apply gestures to
        /// </summary>
        public Transform Target;

        /// <summary>
        /// Move speed forward and back
        /// </summary>
        public float SpeedForwardBack;

        /// <summary>
        /// Move speed left to right
        /// </summary>
        public float SpeedLeftRight;

        /// <summary>
        /// Rotate speed
        /// </summary>
        public float RotateSpeed;

        /// <summary>
        /// Object scale speed
        /// </summary>
        public float ScaleSpeed;

        /// <summary>
        /// Reset rotation on double tap
        /// </summary>
        public bool DoubleTapToResetRotation;

        /// <summary>
        /// Destroy on triple tap
        /// </summary>
        public bool TripleTapToDestroy;

        /// <summary>
        /// Orbit speed
        /// </summary>
        public float OrbitSpeed;
    }
}
