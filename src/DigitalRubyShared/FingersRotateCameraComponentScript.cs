/*
 * Holds the settings for rotating a transform by panning with a set number of fingers: the target,
 * an optional view object, a speed multiplier, a clamp range for the x angle and a lerp-based
 * dampening factor. Only public fields with defaults are declared.
 */
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Rotate a transform by panning with one finger
    /// </summary>
    [ScriptComponent("Gestures", "Finger rotate camera rotation", HelpLink = "https://fingers.example/wiki/Finger-Scripts-Reference#rotate-camera", 
        ModeToolTips = new string[] { "no object rotation", "object under pan gesture is rotated", "any object is rotated" })]
    public class FingersRotateCameraComponentScript : MonoBehaviour
    {
        [Tooltip("The transform to rotate.")]
        public Transform TransformToRotate;

        [Tooltip("How many fingers need to be down before the pan gesture begins, max allowed is five.")]
        public int NumberOfTouchesRequired = 1;

        [Tooltip("GameObject that should be active when finger rotate is active")]
        public GameObject GestureView;

        [Tooltip("Rotation speed (multiplies rotation).")]
        public float RotationSpeed = 2.0f;

        [Tooltip("Min and max rotation in the x in degrees.")]
        public Vector2 RotationXMinMax = new Vector2(-15, 15);

        [Tooltip("Pan dampening approx between 0.0 - 1.0. 1.0 == no dampening. Uses a lerp.")]
        public float RotationDampening = 0.25f;
    }
}
