using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Allows you to use a pan gesture handler as a joystick without having a UI view. Panning around the view of your
    /// screen will produce x/y coordinates from -1 to 1. You should take the PanGestureUnits and clamp or throttle them 
    /// as needed to fit your game / app.
    /// </summary>
    public class FingersJoystickAnywhereComponentScript : MonoBehaviour
    {
        /// <summary>
        /// The units to pan for max movement
        /// </summary>
        public float PanUnitsForMaxMove;

        /// <summary>
        /// Whether tap to jump / tap to main is enabled
        /// </summary>
        public bool TapToJump;

        /// <summary>
        /// Pan platform specific view
        /// </summary>
        public GameObject PanPlatformSpecificView;

        /// <summary>
        /// Tap platform specific view
        /// </summary>
        public GameObject TapPlatformSpecificView;

        /// <summary>
        /// The amount to pan before showing the pan visuals if available
        /// </summary>
        public float PanGestureThresholdUnits;

        /// <summary>
        /// The amount to pan before showing the tap visuals if available and a gesture fails, like a pan or timed out 
        /// without multi-tap being enabled
        /// </summary>
        public float TapGestureThresholdUnits;

        /// <summary>
        /// Pan anchor image
        /// </summary>
        public Image PanAnchor;

        /// <summary>
        /// Pan anchor line image
        /// </summary>
        public Image PanAnchorLine;

        /// <summary>
        /// Input to Unity virtual horizontal axis name
        /// </summary>
        public string CrossPlatformInputHorizontalAxisName;

        /// <summary>
        /// Input to Unity virtual vertical axis name
        /// </summary>
        public string CrossPlatformInputVerticalAxisName;

        /// <summary>
        /// When dragging x or axis input, jump when at edge of screen 
        /// </summary>
        public string CrossPlatformInputJumpAxisName;

        /// <summary>
        /// You can override the pan callback by assigning to the property
        /// </summary>
        public GestureRecognizerComponentEventVector2 PanCallback;

        /// <summary>
        /// You can override the tap callback by assigning to this property
        /// </summary>
        public GestureRecognizerComponentEvent TapCallback;
    }
}
