using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Drop this script in your canvas and set your x/y image as the joystick, and a background image, to have a dynamic screen joystick.
    /// This script allows for multitouch joysticks with multiple joystick game objects.
    /// </summary>
    public class FingersJoystickScript : MonoBehaviour
    {
        /// <summary>
        /// Joystick image anchor, will be moved based on where the player is pressing
        /// </summary>
        public Image JoystickImage;

        /// <summary>
        /// Joystick background image, will be moved based on where the player is pressing
        /// </summary>
        public Image JoystickBackground;

        /// <summary>
        /// The power of the joystick
        /// </summary>
        public float JoystickPower;

        /// <summary>
        /// Whether to use 8 axis joystick mode
        /// </summary>
        public bool EightAxisMode;

        /// <summary>
        /// Whether the joystick always adds up to 1, false to max out at 1. 1 is more precise and supports all possible values.
        /// Note that enabling this mode will clamp the values to -1 and 1.
        /// </summary>
        public bool AddUpToOne;

        /// <summary>
        /// The outer bounds of the joystick to accept values for. For example, if this is one then touches out of the radius of the joystick
        /// are essentially ignored, where are 2 is twice the radius of the joystick, 3 is three times, etc.
        /// </summary>
        public float MaxRangeRadiusMultiplier;

        /// <summary>
        /// How fast the joystick follows the pan location. The higher the number, the more immediate and non-linear it follows.
        /// </summary>
        public float FollowSpeed;

        /// <summary>
        /// Whether moving around within the joystick rect moves the joystick to that gesture start location (true), or whether
        /// the joystick images follow with some delay (false, the default)
        /// </summary>
        public bool MoveJoystickToGestureStartLocation;

        /// <summary>
        /// Name of the cross plaform input horizontal key name
        /// </summary>
        public string CrossPlatformInputHorizontalAxisName;

        /// <summary>
        /// Name of the cross plaform input vertical key name
        /// </summary>
        public string CrossPlatformInputVerticalAxisName;

        /// <summary>
        /// You can override the callback by assigning to this property
        /// </summary>
        public GestureRecognizerComponentEventVector2 JoystickCallback;
    }
}
