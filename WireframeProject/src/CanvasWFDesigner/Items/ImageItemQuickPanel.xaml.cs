using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Quick panel of ImageItem: picks the picture and its stretching (None, Fill, Uniform).
    /// </summary>
    public partial class ImageItemQuickPanel : UserControl
    {
        static readonly Stretch[] stretches = { Stretch.None, Stretch.Fill, Stretch.Uniform };

        ImageItem owner;

        public ImageItemQuickPanel(ImageItem owner)
        {
            this.owner = owner;
            InitializeComponent();
            AttachSavings();
        }

        /// <summary>
        /// From now on a choice in the selector is applied to the image and marks the project
        /// changed.
        /// </summary>
        public void AttachSavings()
        {
            stretchingTypeSelector.SelectionChanged += stretchingTypeSelector_SelectionChanged;
        }

        public void DetachSavings()
        {
            stretchingTypeSelector.SelectionChanged -= stretchingTypeSelector_SelectionChanged;
        }

        void stretchingTypeSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            owner.ImageInstance.Stretch = stretches[stretchingTypeSelector.SelectedIndex];
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }

        void browse_Click(object sender, RoutedEventArgs e)
        {
            owner.ShowOpenImageDialog();
        }
    }
}
