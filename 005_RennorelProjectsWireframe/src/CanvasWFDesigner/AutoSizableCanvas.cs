using System.Linq;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Windows;
using Rennorel.Projects.Wireframe.Layout;
using Rennorel.Runtime.Serialization;
using System.Windows.Controls;
using Rennorel.Runtime.Layouting.Grid;
using Layout_Canvas = Rennorel.Runtime.Layouting.Canvas;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// A Canvas whose layout is loaded from XAML.
    /// </summary>
    public partial class AutoSizableCanvas : Canvas
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSizableCanvas"/> class.
        /// </summary>
        public AutoSizableCanvas()
        {
            // Required so the XAML part of this partial class is applied.
            InitializeComponent();
        }
    }
}
