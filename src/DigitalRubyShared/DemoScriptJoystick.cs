using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Demo script to move a game object based on joystick input
    /// </summary>
    public class DemoScriptJoystick : MonoBehaviour
    {
        /// <summary>
        /// Joystick script, the Callback will be set to this component automatically
        /// </summary>
        public FingersJoystickScript JoystickScript;

        /// <summary>
        /// Object to move
        /// </summary>
        public GameObject Mover;

        /// <summary>
        /// Speed to move
        /// </summary>
        public float Speed;
    }
}
