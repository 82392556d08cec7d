using UnityEngine;
using UnityEngine.UI;

namespace DigitalRubyShared
{
    /// <summary>
    /// Dynamically resize the grid rows and columns depending on screen size.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(GridLayoutGroup))]
    [RequireComponent(typeof(RectTransform))]
    public class DemoScriptDynamicGrid : MonoBehaviour
    {
        /// <summary>
        /// Number of rows
        /// </summary>
        [Range(1, 256)]
        public int Rows = 2;

        /// <summary>
        /// Number of columns
        /// </summary>
        [Range(1, 256)]
        public int Columns = 2;

        private GridLayoutGroup grid;
        private RectTransform rectTransform;

        // Use this for initialization
        void Start()
        {
            // RequireComponent guarantees both components exist. Update then overwrites cellSize
            // every frame, in the editor too: width 300, spacing.x 10 and 2 columns give (300 -
            // 10) / 2 = 145 per cell.
            grid = GetComponent<GridLayoutGroup>();
            rectTransform = GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            // this will always overwrite the cell size, so if you want different cell sizes per grid, write your own script
            grid.cellSize = new Vector2((rectTransform.rect.width - grid.spacing.x * (Columns - 1)) / Columns,
                (rectTransform.rect.height - grid.spacing.y * (Rows - 1)) / Rows);
        }
    }
}
