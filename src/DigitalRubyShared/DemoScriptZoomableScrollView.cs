using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script for pan to drag scroll views
    /// </summary>
    public class DemoScriptZoomableScrollView : MonoBehaviour
    {
        /// <summary>
        /// Scroll content object
        /// </summary>
        public GameObject ScrollContent;

        /// <summary>
        /// Debug text
        /// </summary>
        public Text DebugText;

        /// <summary>
        /// Canvas
        /// </summary>
        public Canvas Canvas;
    }
}
