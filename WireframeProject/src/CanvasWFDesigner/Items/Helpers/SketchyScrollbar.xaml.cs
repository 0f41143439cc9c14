/*
 * Code-behind for a sketch-styled scrollbar control whose constructor only loads its XAML-defined
 * layout.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    ///     Interaction logic for SketchyScrollbar.xaml
    /// </summary>
    public partial class SketchyScrollbar : SketchyControl
    {
        #region Constructor

        public SketchyScrollbar()
        {
            InitializeComponent();
        }

        #endregion
    }
}
