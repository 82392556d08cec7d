using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script to show raycasts
    /// </summary>
    public class DemoScriptRaycast : MonoBehaviour
    {
        /// <summary>
        /// Asteroids to show that point camera and one finger raycast can hit colliders
        /// </summary>
        public GameObject[] Asteroids;

        /// <summary>
        /// Other objects to show that point camera and one finger raycast don't hit colliders
        /// </summary>
        public GameObject[] OtherObjects;
    }
}
