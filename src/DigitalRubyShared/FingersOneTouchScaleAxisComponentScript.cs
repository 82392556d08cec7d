using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Place this in your scene to allow for single finger scale. View scene 3 in the export for a demo.
    /// </summary>
    public class FingersOneTouchScaleAxisComponentScript : MonoBehaviour
    {
        /// <summary>
        /// Threshold units for axis creation / management
        /// </summary>
        public float AxisThresholdUnits;

        /// <summary>
        /// Zoom speed in horizontal direction
        /// </summary>
        public float ZoomSpeedX;

        /// <summary>
        /// Zoom speed in vertical direction
        /// </summary>
        public float ZoomSpeedY;

        /// <summary>
        /// The transform being zoomed
        /// </summary>
        public Transform TransformToScale;

        /// <summary>
        /// Show the x axis / scale while the scale axis is active
        /// </summary>
        public GameObject XAxisTransformDragView;

        /// <summary>
        /// Show the y axis / scale while the scale axis is active
        /// </summary>
        public GameObject YAxisTransformDragView;
    }
}
