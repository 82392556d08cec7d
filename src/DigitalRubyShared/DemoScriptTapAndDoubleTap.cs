using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Script to demonstrate doing a tap and double tap. Tapping on the floor results in a double tap walk. Tapping on
    /// an object results in a single tap destroying the object, whereas a double tap results in staying in place.
    /// </summary>
    public class DemoScriptTapAndDoubleTap : MonoBehaviour
    {
        /// <summary>
        /// Whether to enable the double tap walking
        /// </summary>
        public bool EnableDoubleTap;
    }
}
