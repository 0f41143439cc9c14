/*
 * Draws a geometry with a sketch-style outline by letting the base control's SketchPath draw a
 * converted copy of it. The source geometry is picked on each arrange pass and converted on each
 * render, so the two overrides rely on running in that order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Draws a shape's geometry as a sketchy path: the Shape held in Tag, or else GeometryData
    /// as given.
    /// </summary>
    internal class SketchSketchyPath : SketchyControl
    {
        public static readonly DependencyProperty GeometryDataProperty = DependencyProperty.Register("GeometryData", typeof(Geometry), typeof(SketchSketchyPath), new PropertyMetadata(null));       
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(SketchSketchyPath), new UIPropertyMetadata(Stretch.Fill));

        public Geometry GeometryData
        {
            get { return (Geometry)GetValue(GeometryDataProperty); }
            set { SetValue(GeometryDataProperty, value); }
        }
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        public SketchSketchyPath() : base()
        {
            // Stretching makes SketchPath fill the whole control.
            SketchPath.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            SketchPath.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // A Shape in Tag wins over GeometryData, and with neither, Data becomes null.
            // Resetting Data here puts the unconverted geometry back before each render.
            SketchPath.Data = Tag is Shape ? (Tag as Shape).RenderedGeometry : GeometryData;
            return base.ArrangeOverride(arrangeBounds);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Replaces the plain geometry set in ArrangeOverride with the output of
            // SketchLineConvertor before the base class draws it.
            SketchPath.Data = SketchLineConvertor.Convert(SketchPath.Data);
            base.OnRender(drawingContext);
        }
        
    }
    
}
