/*
 * Holds options shared by all designers, and every setter stores its value without checks and
 * raises a change under its own name, even when the value is the same. Defaults are a grid size of
 * 8 with snapping on, false for the other flags, 0 for the index and drawing sizes, and value 0
 * for both enums.
 */
using System.Windows.Controls;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Settings shared by every canvas designer. Each setter notifies the designers and adorners
    /// registered as listeners for CanvasWFDesigner.
    /// </summary>
    public class CWFDMetadata : TypeMetadataItem
    {
        /// <summary>
        /// This is not range-checked here, so any int is accepted.
        /// </summary>
        private int selectedPanelIndex;
        private EditMode editingMode;
        private bool showGrid;
        /// <summary>
        /// The default spacing is 8, and the setter also accepts zero or negative values.
        /// </summary>
        private double gridSize = 8;
        private bool showQuickPanels;
        /// <summary>
        /// Snapping starts on while ShowGrid starts off, so items snap even when no grid is drawn.
        /// </summary>
        private bool snapToGrid = true;
        private bool drawing;
        /// <summary>
        /// Both drawing sizes start at 0 until set.
        /// </summary>
        private double drawingWidth;
        private double drawingHeight;
        /// <summary>
        /// It starts as InkCanvasEditingMode.None, the enum's zero value.
        /// </summary>
        private InkCanvasEditingMode drawingMode;

        public int SelectedPanelIndex
        {
            get { return selectedPanelIndex; }
            set { selectedPanelIndex = value; OnPropertyChanged("SelectedPanelIndex"); }
        }

        public EditMode EditingMode
        {
            get { return editingMode; }
            set { editingMode = value; OnPropertyChanged("EditingMode"); }
        }

        public bool ShowGrid
        {
            get { return showGrid; }
            set { showGrid = value; OnPropertyChanged("ShowGrid"); }
        }

        public double GridSize
        {
            get { return gridSize; }
            set { gridSize = value; OnPropertyChanged("GridSize"); }
        }

        public bool ShowQuickPanels
        {
            get { return showQuickPanels; }
            set { showQuickPanels = value; OnPropertyChanged("ShowQuickPanels"); }
        }

        public bool SnapToGrid
        {
            get { return snapToGrid; }
            set { snapToGrid = value; OnPropertyChanged("SnapToGrid"); }
        }

        public bool Drawing
        {
            get { return drawing; }
            set { drawing = value; OnPropertyChanged("Drawing"); }
        }

        public double DrawingWidth
        {
            get { return drawingWidth; }
            set { drawingWidth = value; OnPropertyChanged("DrawingWidth"); }
        }

        public double DrawingHeight
        {
            get { return drawingHeight; }
            set { drawingHeight = value; OnPropertyChanged("DrawingHeight"); }
        }

        public InkCanvasEditingMode DrawingMode
        {
            get { return drawingMode; }
            set { drawingMode = value; OnPropertyChanged("DrawingMode"); }
        }
    }
}
