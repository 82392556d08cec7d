using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Attach this scrip to a sprite or canvas rect to gain object pan, drop with inertia (and skip) and dampening. Drop is defined as when a pan touch
    /// is released and inertia is enabled (velocity has some value). Inertia is added before the drop event (which will immediately take place if the
    /// colliders don't collide) and then each frame, the velocity is reduced by the dampening factor until the velocity is zero.
    /// </summary>
    public class FingersDragDropComponentScript : MonoBehaviour
    {
        /// <summary>
        /// Cameras to use for hit testing colliders
        /// </summary>
        public Camera[] Cameras;

        /// <summary>
        /// Whether to bring the game object to the front of the z order when dragging and dropping
        /// </summary>
        public bool BringToFront;

        /// <summary>
        /// Whether the drag and drop game objects are scaled during dragging
        /// </summary>
        public float DragScale;
    }
}
