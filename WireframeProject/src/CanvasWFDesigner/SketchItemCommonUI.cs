/*
 * Base for designer items that share three appearance settings: background brush, border brush and
 * border thickness. Each setting is published to the property grid under "Appearance" and raises
 * OnPropertyChanged only when its value differs. The constructor that takes a designer sets a
 * white background and a grey #FF606060 border, while the parameterless one leaves both brushes
 * null.
 */
using System.Windows;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime.IO;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public class SketchItemCommonUI : SketchItemBase
    {
        /// <summary>
        /// These fields are public, so writing them directly skips the change notification that the
        /// properties raise.
        /// </summary>
        public System.Windows.Media.Brush itemBackground;
        public System.Windows.Media.Brush itemBorderBrush;
        public double itemBorderThickness = 2d;


        public SketchItemCommonUI()
        {

        }

        public SketchItemCommonUI(CanvasWFDesigner area)
            : base(area)
        {
            ItemBackground = System.Windows.Media.Brushes.White;
            ItemBorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF606060"));
        }

        [PropertyDecorName("Background")]
        [PublicProperty]
        [PropertyCategory("Appearance")]

        public System.Windows.Media.Brush ItemBackground
        {
            get { return itemBackground; }
            // Brushes are compared by reference, so assigning a new brush with the same colour
            // still counts as a change and notifies.
            set { if (itemBackground != value) { itemBackground = value; OnPropertyChanged("ItemBackground"); } }
        }

        [PropertyCategory("Appearance")]
        [PublicProperty]
        [PropertyDecorName("Border Color")]
        public System.Windows.Media.Brush ItemBorderBrush
        {
            get { return itemBorderBrush; }
            set { if (ItemBorderBrush != value) { itemBorderBrush = value; OnPropertyChanged("ItemBorderBrush"); } }
        }

        /// <summary>
        /// The setter accepts any value; the 0–25 range is only declared through the attribute.
        /// </summary>
        [PublicProperty]
        [PropertyRange(0, 25)]
        [PropertyDecorName("Border Size")]
        [PropertyCategory("Appearance")]
        [PropertySliderComponent]
        public double ItemBorderThickness
        {
            get { return itemBorderThickness; }
            set { if (ItemBorderThickness != value) { itemBorderThickness = value; OnPropertyChanged("ItemBorderThickness"); } }
        }
    }
}
