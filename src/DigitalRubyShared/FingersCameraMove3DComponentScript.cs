using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Component to move a camera with friction (velocity gradually slows down)
    /// </summary>
    public class FingersCameraMove3DComponentScript : MonoBehaviour
    {
        /// <summary>
        /// Target to follow
        /// </summary>
        public Transform Target;

        /// <summary>
        /// Pan speed
        /// </summary>
        public float PanSpeed;

        /// <summary>
        /// Tilt speed
        /// </summary>
        public float TiltSpeed;

        /// <summary>
        /// Tilt threadhold
        /// </summary>
        public float TiltThreadhold;

        /// <summary>
        /// Zoom speed
        /// </summary>
        public float ZoomSpeed;

        /// <summary>
        /// Rotation speed
        /// </summary>
        public float RotateSpeed;

        /// <summary>
        /// Dampening, how fast the panning stops and starts.
        /// </summary>
        public float Dampening;
    }
}
