using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Script to control first person movement using touch input
    /// </summary>
    public class FingersFirstPersonControllerScript : MonoBehaviour
    {
        /// <summary>
        /// Player
        /// </summary>
        public Rigidbody Player;

        /// <summary>
        /// Player's feet
        /// </summary>
        public BoxCollider PlayerFeet;

        /// <summary>
        /// Movement speed
        /// </summary>
        public float MoveSpeed;

        /// <summary>
        /// Movement power
        /// </summary>
        public float MovePower;

        /// <summary>
        /// Rotation speed
        /// </summary>
        public float RotateSpeed;

        /// <summary>
        /// Rotation power
        /// </summary>
        public float RotationPower;

        /// <summary>
        /// Jump speed
        /// </summary>
        public float JumpSpeed;

        /// <summary>
        /// Minimum time between jumps
        /// </summary>
        public float JumpCooldown;

        /// <summary>
        /// Jump collider mask
        /// </summary>
        public LayerMask JumpMask;
    }
}
