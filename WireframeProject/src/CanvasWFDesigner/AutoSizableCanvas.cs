using System.Linq;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Windows;
using Rennorel.Runtime.Serialization;
using System.Windows.Controls;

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
