using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script to show use of one finger scale and one finger rotate
    /// </summary>
    public class DemoScriptOneFinger : MonoBehaviour
    {
        /// <summary>
        /// Rotate icon
        /// </summary>
        public GameObject RotateIcon;

        /// <summary>
        /// Scale icon
        /// </summary>
        public GameObject ScaleIcon;

        /// <summary>
        /// Earth game object
        /// </summary>
        public GameObject Earth;
    }
}
