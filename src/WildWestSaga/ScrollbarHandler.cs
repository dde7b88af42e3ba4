using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga {
    /// <summary>
    /// Handles scroll bar cells indexes and min and max allowed positions.
    /// </summary>
    public class ScrollbarHandler : MonoBehaviour {
        /// <summary> Position index. </summary>
        public int position;
        /// <summary> Minimum position of scrollbar on the right. </summary>
        public float MinRightPosition;
        /// <summary> Minimum position of scrollbar on the left. </summary>
        public float MinLeftPosition;
        /// <summary> Reference to Rect transform of the scrollbar content. </summary>
        private RectTransform rectT;
        /// <summary> Fixed cell width of each cell in the scroll bar. </summary>
        public float CellWidth { get; private set; }
        /// <summary> Reference to grid layout controlling scrollbar cells. </summary>
        private GridLayoutGroup grid;
        /// <summary> Reference resolution of the canvas scaler. </summary>
        private Vector2 referenceResolution;
        /// <summary> Excess width in cells after match width or height calculation. </summary>
        private float extraWidth;

        /// <summary>
        /// Initialise scroll bar component reference.
        /// </summary>
        public void Initialise() {
            rectT = GetComponent<RectTransform>();
            grid = GetComponent<GridLayoutGroup>();
            calculateCellsSizes();
        }
        /// <summary>
        /// Calculating the sizes of each cell by canvas sizes and reference resolution.
        /// </summary>
        private void calculateCellsSizes() {
            Canvas canvas = GetComponentInParent<Canvas>();
            Rect canvasRect = canvas.GetComponent<RectTransform>().rect;
            CanvasScaler canvasScaler = canvas.GetComponent<CanvasScaler>();
            float heightPixels = canvasRect.height;

            referenceResolution = canvasScaler.referenceResolution;
            // Cells take the full canvas height and keep the reference aspect, e.g. a 1080 high
            // canvas with 1920x1080 reference gives 1920 wide cells.
            float heightRatio = heightPixels / referenceResolution.y;
            float newWidth = heightRatio * referenceResolution.x;

            grid.cellSize = new Vector2(newWidth, heightPixels);
            CellWidth = grid.cellSize.x;
            // Width difference against the reference, added to every scroll offset; zero when the
            // aspect matches.
            extraWidth = newWidth - referenceResolution.x;

            // Right limit sits one cell plus the extra width to the left.
            MinRightPosition = -1 * (CellWidth + extraWidth);
            MinLeftPosition = -1 * CellWidth;
        }
        /// <summary>
        /// Shows a cell index fixing the entire scroll viewport.
        /// </summary>
        /// <param name="index"></param>
        public void ShowCellIndex(int index) {
            // Index 2 with 1920 wide cells and no extra width puts content at -3840.
            rectT.anchoredPosition = new Vector2(-1 * (CellWidth * index + extraWidth), rectT.anchoredPosition.y);
        }
    }
}
