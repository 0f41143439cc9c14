/*
 * Shows a designer item that holds a picture the user picks from disk; until a picture loads, it
 * draws a white placeholder with a sketched frame and two crossed diagonals. Init adds an image
 * quick panel (with text tools hidden) and registers click and hover events. A double click or
 * ShowOpenImageDialog loads a file, clears noImage and marks the current project changed, so
 * OnRender stops drawing the placeholder. OnRender keeps the sketched geometry in a field that
 * ExplodeToBitmapParts later rasterizes when no source is set. GetObjectInfo and
 * SetObjectInfo_Version_1_0 store and restore the file path and stretch mode under "#ImgPath" and
 * "#ImgStretch".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Rennorel.Runtime.IO;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Microsoft.Win32;
using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for ImageItem.xaml
    /// </summary>
    public partial class ImageItem
    {
        /// <summary>
        /// Kept so that loading saved data can set its stretch selector to match the restored
        /// Stretch value.
        /// </summary>
        ImageItemQuickPanel imgQuickPanel;
        Geometry geometry;
        /// <summary>
        /// Chooses placeholder drawing in OnRender; ExplodeToBitmapParts tests image.Source instead
        /// of this flag.
        /// </summary>
        bool noImage = true;

        public ImageItem()
        {
            Init();
        }

        public ImageItem(CanvasWFDesigner da): base(da)
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors, so either way the item gets the same quick panel and the
        /// same four mouse events.
        /// </summary>
        void Init()
        {
            InitializeComponent();

            this.QuickPanelConfiguration = new QuickPanelConfiguration(this);
            imgQuickPanel = new ImageItemQuickPanel(this);
            this.QuickPanelConfiguration.CustomPanels.Add(imgQuickPanel);
            QuickPanelConfiguration.ShowTextTools = false;

            this.ObjectEvents.Add(new LeftButtonClickEvent());
            this.ObjectEvents.Add(new RightButtonClickEvent());
            this.ObjectEvents.Add(new MouseOverEvent());
            this.ObjectEvents.Add(new MouseOutEvent());
        }

        /// <summary>
        /// Only a double click opens the dialog, and marking the event handled keeps it from going
        /// further up the tree; mouse capture is held while the modal dialog runs and released
        /// after it returns.
        /// </summary>
        void image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                e.Handled = true;

                CaptureMouse();

                ShowOpenImageDialog();

                ReleaseMouseCapture();
            }
        }

        public void ShowOpenImageDialog()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "All Images|*.png;*.jpg;*.jpeg;*.gif|PNG images (.png)|*.png";
            // ShowDialog returns a nullable bool, and only true means a file was chosen;
            // cancelling returns false and leaves the item unchanged.
            bool? result = openFileDialog.ShowDialog();

            // Process open file dialog box results
            string fileName;
            if (result == true)
            {
                // Open document
                fileName = openFileDialog.FileName;
                // Freezing the new BitmapImage makes it unmodifiable, which WPF requires before it
                // can be shared across threads.
                image.Source = new BitmapImage(new Uri(fileName) );
                image.Source.Freeze();

                // Clearing bck's background lets transparent areas of the picture show what lies
                // behind the item.
                bck.Background = System.Windows.Media.Brushes.Transparent;
                noImage = false;
                InvalidateVisual();

                SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
            }
        }

        public System.Windows.Controls.Image ImageInstance
        {
            get { return image; }
        }

        /// <summary>
        /// The placeholder path has three figures in the item's own size: a closed border and two
        /// diagonals. For 100x50 the border runs (0,0),(100,0),(100,50),(0,50),(0,0), and the
        /// diagonals run (0,0)→(100,50) and (100,0)→(0,50). Figure 0 gets no StartPoint, so it
        /// starts at the default (0,0). The result goes through SketchLineConvertor.Convert and is
        /// stored in geometry before it is stroked with a 2-unit grey pen.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (noImage)
            {
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.White, null,
                    new Rect(new Size(ActualWidth, ActualHeight)));

                PathGeometry pathGeometry = new PathGeometry();
                pathGeometry.Figures.Add(new PathFigure());
                PolyLineSegment polylineSegment = new PolyLineSegment();
                polylineSegment.Points.Add(new Point(0, 0));
                polylineSegment.Points.Add(new Point(this.ActualWidth, 0));
                polylineSegment.Points.Add(new Point(this.ActualWidth, this.ActualHeight));
                polylineSegment.Points.Add(new Point(0, this.ActualHeight));
                polylineSegment.Points.Add(new Point(0, 0));
                pathGeometry.Figures[0].Segments.Add(polylineSegment);
                pathGeometry.Figures.Add(new PathFigure());
                polylineSegment = new PolyLineSegment();
                pathGeometry.Figures[1].StartPoint = new Point(0, 0);
                polylineSegment.Points.Add(new Point(this.ActualWidth, this.ActualHeight));
                pathGeometry.Figures[1].Segments.Add(polylineSegment);
                pathGeometry.Figures.Add(new PathFigure());
                polylineSegment = new PolyLineSegment();
                pathGeometry.Figures[2].StartPoint = new Point(this.ActualWidth, 0);
                polylineSegment.Points.Add(new Point(0, this.ActualHeight));
                pathGeometry.Figures[2].Segments.Add(polylineSegment);

                geometry = SketchLineConvertor.Convert(pathGeometry);
                drawingContext.DrawGeometry(null, new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF606060")), 2), geometry);
            }

            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Returns one "img" entry: the loaded source as is, or else the stored placeholder
        /// geometry rasterized with the same grey pen and a white fill.
        /// </summary>
        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            if (ImageInstance.Source != null)
                return new Dictionary<string, BitmapSource> { { "img", (BitmapSource)ImageInstance.Source } };
            else
            {
                Pen drPen = new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF606060")), 2);

                Rect r = geometry.GetRenderBounds(drPen);

                // Bounds include the pen width; adding 1 covers the fraction that the int cast
                // drops, so a width of 101.4 gives 102 pixels. At 96 dpi, one pixel equals one
                // device-independent unit.
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)r.Width + 1, (int)r.Height + 1, 96, 96, PixelFormats.Pbgra32);

                DrawingVisual dv = new DrawingVisual();
                DrawingContext context = dv.RenderOpen();
                // Moves the bounds' negative top-left corner to the bitmap's origin.
                context.PushTransform(new TranslateTransform(-r.X, -r.Y));
                context.DrawGeometry(System.Windows.Media.Brushes.White, drPen, geometry);
                context.Close();
                rtb.Render(dv);

                return new Dictionary<string, BitmapSource> { { "img", rtb } };
            }
        }

        /// <summary>
        /// The image keys are written only when a source exists, so an empty placeholder saves just
        /// the base item data; LocalPath stores a plain file system path.
        /// </summary>
        public override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);

            if (ImageInstance.Source != null)
            {
                info.AddItem("#ImgPath", (ImageInstance.Source as BitmapImage).UriSource.LocalPath);
                info.AddItem("#ImgStretch", image.Stretch);
            }
        }

        /// <summary>
        /// If the stored path fails to load, a message is shown and the item keeps noImage set, but
        /// the stretch mode is still restored below.
        /// </summary>
        public override void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            base.SetObjectInfo_Version_1_0(info);
            string imgPathKey = "#ImgPath";

            if (info.Items.ContainsKey(imgPathKey))
            {
                var uriSource = (string)info.Items[imgPathKey];
                try
                {
                    image.Source = new BitmapImage(new Uri(uriSource));
                    image.Source.Freeze();
                    noImage = false;
                }
                catch (Exception)
                {
                    MessagingService.ShowErrorMessage("An image file used in project couldn't be resolved. " +
                        "Images must be stored in the same location.", MessageBoxButton.OK);
                }

                var strc = (Stretch)info.Items["#ImgStretch"];
                image.Stretch = strc;
                // The selector is updated between DetachSavings and AttachSavings, while the
                // restored value has already been applied directly to image.Stretch.
                imgQuickPanel.DetachSavings();
                // Index order is None 0, Fill 1, Uniform 2; any other Stretch value, such as
                // UniformToFill, leaves the selector index as it was.
                switch (strc)
                {
                    case Stretch.None: imgQuickPanel.stretchingTypeSelector.SelectedIndex = 0; break;
                    case Stretch.Fill: imgQuickPanel.stretchingTypeSelector.SelectedIndex = 1; break;
                    case Stretch.Uniform: imgQuickPanel.stretchingTypeSelector.SelectedIndex = 2; break;
                }
                // A picture that did not resolve keeps the placeholder, which the export also draws.
                InvalidateVisual();
                imgQuickPanel.AttachSavings();
            }
        }

    }
}
