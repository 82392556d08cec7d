using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Script to demonstrate platform specific views. The view doesn't show up if it's platform has support disabled from the FingersScript.
    /// </summary>
    public class DemoScriptPlatformSpecificView : MonoBehaviour
    {
        /// <summary>
        /// Left panel
        /// </summary>
        public GameObject LeftPanel;

        /// <summary>
        /// Cube
        /// </summary>
        public GameObject Cube;
    }
}
