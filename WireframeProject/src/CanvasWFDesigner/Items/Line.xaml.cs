/*
 * A straight-line sketch item. When it is created in a designer it gets eight user events and a
 * grey default background. When exported, it is cut into a single bitmap part taken from its drawn
 * path.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Lógica de interacción para Line.xaml
    /// </summary>
    public partial class Line : SketchItemCommonUI
    {
        /// <summary>
        /// Constructor vacío para serialización
        /// </summary>
        public Line()
        {
            // This constructor only builds the visual tree; unlike the designer constructor, it
            // adds no events and sets no background.
            InitializeComponent();
        }

        /// <param name="da">Diseñador donde se crea el control</param> 
        public Line(CanvasWFDesigner da)
            : base(da)
        {
            InitializeComponent();

            // Eventos del ítem

            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
            ObjectEvents.Add(new SwipeLeftEvent());
            ObjectEvents.Add(new SwipeRightEvent());
            ObjectEvents.Add(new SwipeUpEvent());
            ObjectEvents.Add(new SwipeDownEvent());

            // Propiedades de ítems  por defecto

            ItemBackground = new SolidColorBrush(Color.FromRgb(0x79, 0x79, 0x79));
        }

        private Brush ItemBackground { get; set; }

        /// <summary>
        /// Returns exactly one part, keyed "shape", which is the bitmap of sketchPath.
        /// </summary>
        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            var parts = new Dictionary<string, BitmapSource>();
            parts["shape"] = sketchPath.ToBitmap();

            return parts;
        }
    }
}
