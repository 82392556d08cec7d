using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo for taps made with several fingers; statusText shows the tap status.
    /// </summary>
    public class DemoScriptMultiFingerTap : MonoBehaviour
    {
        /// <summary>
        /// Tap status text
        /// </summary>
        public Text statusText;
    }
}
