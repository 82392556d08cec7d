/*
 * Declares only public fields, which Unity serializes and the Inspector edits: a stroke count, a
 * boolean flag, and references to UI elements and a line material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    public class FingersImageAutomationScript : MonoBehaviour
    {
        public int MaxStrokeCount;

        public bool AutoAddImages;

        public RawImage Image;

        public Material LineMaterial;

        public Text MatchLabel;

        public InputField ScriptText;

        public InputField ImageNameText;

        public Button BulkImportButton;
    }
}
