using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script showing how to zoom and pan a camera
    /// </summary>
    public class DemoScriptZoomPanCamera : MonoBehaviour
    {

    }
}
