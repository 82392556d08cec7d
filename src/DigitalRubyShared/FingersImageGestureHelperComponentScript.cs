using System;

using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Attach to an image and it will show the drawn lines with line renderers that you can style however you want
    /// </summary>
    public class FingersImageGestureHelperComponentScript : ImageGestureRecognizerComponentScript
    {
        /// <summary>
        /// Line renderers that show the drawn lines and can be styled freely.
        /// </summary>
        public LineRenderer[] LineRenderers;

        public UnityEngine.UI.Text MatchText;

        /// <summary>
        /// Raised when the drawn lines change; LinesCleared follows their removal.
        /// </summary>
        public EventHandler LinesUpdated;

        public EventHandler LinesCleared;
    }
}
