// Stand-in for Fingers touch gestures (DigitalRubyShared): a pan gesture fed from Input touches, plus the declarations the vendored scripts need, written from the calls in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    public enum GestureRecognizerState
    {
        Possible,
        Began,
        Executing,
        Ended,
        Failed
    }

    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    public class GestureRecognizer
    {
        public GestureRecognizerState State { get; private set; } = GestureRecognizerState.Possible;
        public float DeltaX { get; protected set; }
        public float DeltaY { get; protected set; }

        public event GestureRecognizerStateUpdatedDelegate StateUpdated;

        protected void SetState(GestureRecognizerState state)
        {
            State = state;
            StateUpdated?.Invoke(this);
        }

        // Called by FingersScript once a frame with the first touch, if any.
        internal virtual void ProcessTouch(bool hasTouch, Touch touch) { }
    }

    // Possible on touch down, Began then Executing on the first move, Executing on each later move
    // (DeltaX/DeltaY = that move in pixels), Ended on release; a release without a move fails.
    public class PanGestureRecognizer : GestureRecognizer
    {
        private bool tracking;
        private int fingerId;
        private Vector2 lastPosition;

        internal override void ProcessTouch(bool hasTouch, Touch touch)
        {
            if (!tracking)
            {
                if (!hasTouch || touch.phase != TouchPhase.Began) { return; }
                tracking = true;
                fingerId = touch.fingerId;
                lastPosition = touch.position;
                DeltaX = DeltaY = 0f;
                SetState(GestureRecognizerState.Possible);
                return;
            }
            if (!hasTouch) { Finish(); return; }
            if (touch.fingerId != fingerId) { return; }
            if (touch.phase == TouchPhase.Canceled) { Fail(); return; }
            Vector2 delta = touch.position - lastPosition;
            lastPosition = touch.position;
            // Any nonzero move starts the pan here, whereas Fingers waits until the touch has
            // moved past the recognizer's threshold.
            if (delta.x != 0f || delta.y != 0f)
            {
                DeltaX = delta.x;
                DeltaY = delta.y;
                if (State == GestureRecognizerState.Possible) { SetState(GestureRecognizerState.Began); }
                SetState(GestureRecognizerState.Executing);
            }
            if (touch.phase == TouchPhase.Ended) { Finish(); }
        }

        private void Finish()
        {
            if (State == GestureRecognizerState.Possible) { Fail(); return; }
            tracking = false;
            DeltaX = DeltaY = 0f;
            SetState(GestureRecognizerState.Ended);
        }

        private void Fail()
        {
            tracking = false;
            DeltaX = DeltaY = 0f;
            SetState(GestureRecognizerState.Failed);
        }
    }

    public class FingersScript : MonoBehaviour
    {
        private static FingersScript instance;
        private readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();

        // Made on first use, and again once the previous one was destroyed.
        public static FingersScript Instance
        {
            get
            {
                if (instance == null) { instance = new GameObject("FingersScript").AddComponent<FingersScript>(); }
                return instance;
            }
        }

        public void AddGesture(GestureRecognizer gesture)
        {
            if (gesture != null && !gestures.Contains(gesture)) { gestures.Add(gesture); }
        }

        void Update()
        {
            // Only the first Input touch is read, and the mouse never counts as a touch here,
            // unlike Fingers, which can treat the mouse pointer as a finger.
            bool hasTouch = Input.touchCount > 0;
            Touch touch = hasTouch ? Input.GetTouch(0) : default(Touch);
            foreach (GestureRecognizer gesture in gestures.ToArray()) { gesture.ProcessTouch(hasTouch, touch); }
        }
    }

    /// <summary>
    /// The Fingers component of this name recognizes drawn images, but this one has no behavior.
    /// </summary>
    public class ImageGestureRecognizerComponentScript : MonoBehaviour { }

    public abstract class GestureRecognizerComponentScriptBase : MonoBehaviour
    {
        public enum GestureObjectMode
        {
            /// <summary>
            /// Only one mode exists here, while the Fingers enum has others.
            /// </summary>
            ObjectUnderPanGesture
        }
    }

    [Serializable]
    public class GestureRecognizerComponentEvent { }

    [Serializable]
    public class GestureRecognizerComponentEventVector2 { }

    // Only the type is named in src/.
    public enum SwipeGestureRecognizerEndMode { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptComponentAttribute : Attribute
    {
        public ScriptComponentAttribute(string category, string name) { }

        public bool AllowDefaultSelection { get; set; }
        public string HelpLink { get; set; }
        public string[] ModeToolTips { get; set; }
    }
}
