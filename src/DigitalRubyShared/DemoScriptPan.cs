using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo for pan gestures. log and logView are optional and may be left unassigned.
    /// </summary>
    public class DemoScriptPan : MonoBehaviour
    {
        /// <summary>
        /// Fingers script, will automatically set the callback to this object
        /// </summary>
        public FingersScript FingersScript;

        /// <summary>
        /// Log text area - optional
        /// </summary>
        public Text log;

        /// <summary>
        /// Log text scroll view - optional
        /// </summary>
        public ScrollRect logView;
    }
}
