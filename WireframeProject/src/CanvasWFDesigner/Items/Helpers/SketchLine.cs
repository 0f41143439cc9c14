/*
 * Draws a horizontal line across the middle of its arranged area through the sketching of its base
 * class. The geometry is rebuilt only when the arranged size changes or a border-thickness change
 * marks it dirty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    public class SketchLine : SketchyControl
    {
        static SketchLine()
        {
            // With a default thickness of 2 and AffectsArrange, a thickness change schedules a new
            // arrange, and the dirty flag then forces the line to be redrawn.
            BorderThicknessProperty.OverrideMetadata(typeof(SketchLine), 
                new FrameworkPropertyMetadata(2d, FrameworkPropertyMetadataOptions.AffectsArrange, new PropertyChangedCallback(OnBorderThicknessPropertyChanged)));
        }

        private Size oldSize;
        protected bool isDirty = true;

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (this.oldSize != arrangeBounds || this.isDirty == true)
            {
                double w = arrangeBounds.Width;
                double h = arrangeBounds.Height;
                if( w < 1 || h < 1 )
                {
                    w= arrangeBounds.Width;
                    h= arrangeBounds.Height;
                }

                // For a 100 by 20 area, the line runs from (0,10) to (100,10).
                LineGeometry pg = new LineGeometry(new Point(0, h / 2), new Point(w, h / 2));
                ProcessSketching(pg, true);
                this.oldSize = arrangeBounds;
                this.isDirty = false;
            }
            return base.ArrangeOverride(arrangeBounds);
        }

        private static void OnBorderThicknessPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((SketchLine)sender).isDirty = true;
        }
    }
}
