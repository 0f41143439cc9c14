/*
 * Colour picker control. Palette swatches and a typed colour code both end in Select, which writes
 * SelectedBrush and raises SelectedBrushChanged. Any change of SelectedBrush, whether from a pick
 * or from a binding, rewrites the text box through ForceReset, so the box shows the current solid
 * colour or is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.PropertyGrid.Editors
{
    /// <summary>
    /// Colour picker: a palette and a text box for a colour code. The user's choice goes to
    /// SelectedBrush (two-way bound) and is announced by SelectedBrushChanged.
    /// </summary>
    public partial class BrushEditorPopup : UserControl
    {
        /// <summary>
        /// Because the property binds two-way by default, a picked colour flows back to the bound
        /// property without the binding asking for it. The change callback keeps the text box in
        /// step.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(BrushEditorPopup),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedBrushChanged));

        /// <summary>
        /// The 24 swatches. The shared Brushes instances are frozen, so one static array can serve
        /// every popup.
        /// </summary>
        static readonly Brush[] palette =
        {
            Brushes.Black, Brushes.DimGray, Brushes.Gray, Brushes.DarkGray, Brushes.Silver, Brushes.LightGray, Brushes.WhiteSmoke, Brushes.White,
            Brushes.DarkRed, Brushes.Red, Brushes.OrangeRed, Brushes.Orange, Brushes.Gold, Brushes.Yellow, Brushes.YellowGreen, Brushes.Green,
            Brushes.DarkGreen, Brushes.Teal, Brushes.DarkCyan, Brushes.DeepSkyBlue, Brushes.Blue, Brushes.Navy, Brushes.Purple, Brushes.Magenta
        };

        public event Action<Brush> SelectedBrushChanged;

        public BrushEditorPopup()
        {
            InitializeComponent();
            swatches.ItemsSource = palette;
        }

        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// Shows the current brush in the text box again, dropping whatever was typed.
        /// </summary>
        public void ForceReset()
        {
            SolidColorBrush brush = SelectedBrush as SolidColorBrush;
            // Null and non-solid brushes have no colour code, so the box is cleared;
            // Color.ToString gives the #AARRGGBB form.
            colorText.Text = brush != null ? brush.Color.ToString() : string.Empty;
        }

        static void OnSelectedBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as BrushEditorPopup).ForceReset();
        }

        void Select(Brush brush)
        {
            // Setting the property triggers ForceReset through the change callback. Picking the
            // same brush again causes no property change, but the event below still fires.
            SelectedBrush = brush;
            if (SelectedBrushChanged != null)
            {
                SelectedBrushChanged(brush);
            }
        }

        void swatch_Click(object sender, RoutedEventArgs e)
        {
            Select((sender as FrameworkElement).DataContext as Brush);
        }

        void colorText_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter commits; other keys leave the typed text as it is.
            if (e.Key != Key.Enter)
            {
                return;
            }
            try
            {
                // ConvertFromString accepts colour names such as "Red" as well as codes such as
                // "#FF0000".
                Select(new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorText.Text)));
            }
            catch (FormatException)
            {
                // Text that is not a colour is discarded and the current colour code is shown
                // again.
                ForceReset();
            }
        }
    }
}
