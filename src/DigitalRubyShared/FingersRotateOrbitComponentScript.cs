/*
 * Stores the settings for orbiting one transform around a target by finger panning: the rotation
 * axis, a speed multiplier and a lerp dampening factor.
 */
using UnityEngine;

namespace DigitalRubyShared
{
    [ScriptComponent("Gestures", "Finger rotate camera orbit", HelpLink = "https://fingers.example/wiki/Finger-Scripts-Reference#rotate-camera")]
    public class FingersRotateOrbitComponentScript : MonoBehaviour
    {
        [Tooltip("The target to orbit.")]
        public Transform OrbitTarget;

        [Tooltip("The object that is orbiting.")]
        public Transform Orbiter;

        [Tooltip("The axis to rotate on.")]
        public Vector3 Axis = Vector3.up;

        [Tooltip("Rotation speed (multiplies rotation).")]
        public float RotationSpeed = 25.0f;

        [Tooltip("Pan dampening approx between 0.0 - 1.0. 1.0 == no dampening. Uses a lerp.")]
        public float RotationDampening = 0.25f;
    }
}
