using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script for use with joystick and tap and double tap recognizers, allows the user to fly around space and fire projectiles
    /// </summary>
    public class DemoScriptMoveFire : MonoBehaviour
    {
        /// <summary>
        /// Mover game object, will be moved based on joystick input
        /// </summary>
        public GameObject Mover;

        /// <summary>
        /// Projectile to fire
        /// </summary>
        public GameObject ProjectilePrefab;

        /// <summary>
        /// Scale the projectile
        /// </summary>
        public float ProjectileScale;

        /// <summary>
        /// Speed to move the mover
        /// </summary>
        public float MoveSpeed;

        /// <summary>
        /// Speed to fire projectiles
        /// </summary>
        public float FireSpeed;
    }
}
