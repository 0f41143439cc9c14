using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Turns a geometry into a hand-drawn looking one: the outline is flattened and every longer
    /// edge is bent a little at its middle. The bend depends only on the edge, so the same
    /// geometry always gives the same sketch.
    /// </summary>
    public static class SketchLineConvertor
    {
        const double MinBentLength = 12;
        const double MaxBend = 1.5;

        public static Geometry Convert(Geometry geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            PathGeometry flat = geometry.GetFlattenedPathGeometry();
            PathGeometry result = new PathGeometry() { FillRule = flat.FillRule };
            foreach (PathFigure figure in flat.Figures)
            {
                List<Point> points = new List<Point>() { figure.StartPoint };
                foreach (PathSegment segment in figure.Segments)
                {
                    if (segment is PolyLineSegment)
                    {
                        points.AddRange((segment as PolyLineSegment).Points);
                    }
                    else if (segment is LineSegment)
                    {
                        points.Add((segment as LineSegment).Point);
                    }
                }

                PathFigure sketched = new PathFigure() { StartPoint = points[0], IsClosed = figure.IsClosed, IsFilled = figure.IsFilled };
                for (int i = 1; i < points.Count; i++)
                {
                    Vector edge = points[i] - points[i - 1];
                    if (edge.Length >= MinBentLength)
                    {
                        Vector normal = new Vector(-edge.Y, edge.X);
                        normal.Normalize();
                        double bend = Math.Min(MaxBend, edge.Length / 40) * Noise(points[i - 1], points[i]);
                        sketched.Segments.Add(new QuadraticBezierSegment(points[i - 1] + edge / 2 + normal * bend * 2, points[i], true));
                    }
                    else
                    {
                        sketched.Segments.Add(new LineSegment(points[i], true));
                    }
                }
                result.Figures.Add(sketched);
            }
            return result;
        }

        /// <summary>
        /// A value in -1..1 fixed by the two points.
        /// </summary>
        static double Noise(Point a, Point b)
        {
            double v = Math.Sin(a.X * 12.9898 + a.Y * 78.233 + b.X * 37.719 + b.Y * 4.581) * 43758.5453;
            return (v - Math.Floor(v)) * 2 - 1;
        }
    }
}
