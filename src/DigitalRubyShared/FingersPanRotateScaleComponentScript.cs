/*
 * Holds the inspector settings for a combined pan, scale and rotate gesture on an object: the
 * cameras used for hit testing, whether it may run alongside other gestures, which of the three
 * motions are enabled, the scale bounds, and what a double tap resets. The class declares only
 * public fields with default values and no methods.
 */
using UnityEngine;

namespace DigitalRubyShared
{
    [ScriptComponent("Gestures", "Pan, Scale, Rotate Gesture", AllowDefaultSelection = true)]
    public class FingersPanRotateScaleComponentScript : MonoBehaviour
    {
        [Tooltip("The cameras for hit testing, null for non-hit testing.")]
        public Camera[] Cameras;

        [Tooltip("Whether to bring the object to the front when interacted with.")]
        public bool BringToFront = false;

        [Tooltip("Whether to allow execution of this gesture when any other gestures are executing (default false).")]
        public bool AllowExecutionWithAllGestures = false;

        [Tooltip("Object mode")]
        public GestureRecognizerComponentScriptBase.GestureObjectMode Mode = GestureRecognizerComponentScriptBase.GestureObjectMode.ObjectUnderPanGesture;

        [Header("Pan, Scale, Rotate")]
        [Tooltip("Min and max allowed object scale among the Pan Scale Rotate gesture")]
        public Vector2 MinMaxScale = new Vector2(0.5f, 2.0f);

        public enum _DoubleTapResetMode
        {
            Off,
            ResetScaleRotation,
            ResetScaleRotationPosition
        }

        [Tooltip("Determines what is reset on double tap")]
        public _DoubleTapResetMode DoubleTapResetMode;

        [Tooltip("Whether object panning is enabled")]
        public bool AllowPan = true;

        [Tooltip("Whether object scaling is enabled")]
        public bool AllowScale = true;

        [Tooltip("Whether object rotation is enabled")]
        public bool AllowRotate = true;
    }
}
