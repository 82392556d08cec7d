// Stand-in for Unity's touch input: one touch that the host presses, moves and releases; it reports Began for one
// frame, then Moved or Stationary, then Ended for one frame.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        private static bool pressed;
        private static Vector2 target;
        private static bool down;
        private static Touch touch;

        /// <summary>
        /// Host: the finger is on the screen at this point from the next frame on.
        /// </summary>
        public static void SetTouch(Vector2 position)
        {
            pressed = true;
            target = position;
        }

        /// <summary>
        /// Host: the finger leaves the screen on the next frame.
        /// </summary>
        public static void ReleaseTouch()
        {
            pressed = false;
        }

        internal static void BeginFrame()
        {
            if (pressed)
            {
                Vector2 delta = down ? target - touch.position : Vector2.zero;
                touch.phase = !down ? TouchPhase.Began : (delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary);
                touch.deltaPosition = delta;
                touch.position = target;
                down = true;
            }
            else if (down)
            {
                touch.phase = TouchPhase.Ended;
                touch.deltaPosition = Vector2.zero;
                down = false;
            }
            else
            {
                touch.phase = TouchPhase.Canceled;
            }
        }

        public static int touchCount { get { return down || touch.phase == TouchPhase.Ended ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            return touch;
        }
    }
}
