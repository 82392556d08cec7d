using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// This script allows for multiple simultaneous drags on different game objects by finding tags in the name within the component bounding boxes
    /// </summary>
    public class FingersMultiDragComponentScript : MonoBehaviour
    {
        /// <summary>
        /// True to drag x axis
        /// </summary>
        public bool DragX;

        /// <summary>
        /// True to drag y axis
        /// </summary>
        public bool DragY;

        /// <summary>
        /// Tag to drag
        /// </summary>
        public string TagToDrag;

        /// <summary>
        /// Name to drag
        /// </summary>
        public string NameToDrag;
    }
}
