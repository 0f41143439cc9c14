/*
 * A list of weak references to sketch items that form a group, with queries for the group's
 * outermost members and control of a selection adorner on the designer canvas. Each Most* property
 * scans only live references and compares TransformedBounds, returning null when no item is alive.
 * Add hands the group to the item's AssignGroup rather than appending to the list directly. The
 * two adorner fields are set together by ShowSelectionAdorner and cleared together by
 * HideSelectionAdorner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners;
using Rennorel.Projects.Designers;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Commands;
using System.Windows;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Represents a collection of items.
    /// </summary>
    public class ItemsGroup : List<WeakReference>
    {
        
        /// <summary>
        /// This field is non-null only while the adorner is shown, and always in step with
        /// adornerLayer.
        /// </summary>
        GroupSelectorAdorner selectorAdorner = null;
        AdornerLayer adornerLayer = null;

        public SketchItemBase MostLeft
        {
            get
            {
                // Starting at MaxValue lets the first live item always win. Because the comparison
                // is strict, a tie keeps the earlier item: with lefts of 10, 5 and 5, the second
                // item is returned.
                double min = Double.MaxValue;
                SketchItemBase left = null;
                foreach (WeakReference item in this)
                {
                    if (item.IsAlive)
                    {
                        SketchItemBase i = item.Target as SketchItemBase;
                        Rect r = i.TransformedBounds;
                        if (r.Left < min)
                        {
                            left = i; 
                            min = r.Left; 
                        }
                    }
                }
                return left;
            }
        }

        public SketchItemBase MostTop
        {
            get
            {
                double min = Double.MaxValue;
                SketchItemBase top = null;
                foreach (WeakReference item in this)
                {
                    if (item.IsAlive)
                    {
                        SketchItemBase i = item.Target as SketchItemBase;
                        Rect r = i.TransformedBounds;
                        if (r.Top < min)
                        {
                            top = i;
                            min = r.Top;
                        }
                    }
                }
                return top;
            }
        }

        public SketchItemBase MostRight
        {
            get
            {
                // The right edge is Left + Width, so Left 20 with Width 30 gives 50. Starting at
                // MinValue lets the first live item always win, and ties keep the earlier item.
                double max = Double.MinValue;
                SketchItemBase right = null;
                foreach (WeakReference item in this)
                {
                    if (item.IsAlive)
                    {
                        SketchItemBase i = item.Target as SketchItemBase;
                        Rect r = i.TransformedBounds;
                        if ((r.Left + r.Width) > max)
                        {
                            right = i;
                            max = r.Left + r.Width;
                        }
                    }
                }
                return right;
            }
        }

        public SketchItemBase MostBottom
        {
            get
            {
                // The bottom edge is Top + Height, so Top 40 with Height 10 gives 50. Ties keep
                // the earlier item.
                double max = Double.MinValue;
                SketchItemBase bottom = null;
                foreach (WeakReference item in this)
                {
                    if (item.IsAlive)
                    {
                        SketchItemBase i = item.Target as SketchItemBase;
                        Rect r = i.TransformedBounds;
                        if ((r.Top + r.Height) > max)
                        {
                            bottom = i;
                            max = r.Top + r.Height;
                        }
                    }
                }
                return bottom;
            }
        }

        public new void Add(SketchItemBase item)
        {
            // The `new` modifier hides List.Add only for calls made through an ItemsGroup
            // reference; a call through a List<WeakReference> reference still reaches the base
            // method.
            item.AssignGroup(this);
        }

        /// <summary>
        /// Shows the group solecting adorner.
        /// </summary>
        internal void ShowSelectionAdorner()
        {
            // Removing any existing adorner first keeps repeated calls from stacking adorners on
            // the layer.
            this.HideSelectionAdorner();
            CanvasWFDesigner designer = Designer.Current as CanvasWFDesigner;
            // The layer comes from whichever designer is current. When GetAdornerLayer finds no
            // layer it returns null, and nothing is shown.
            this.adornerLayer = AdornerLayer.GetAdornerLayer(designer.DesignerCanvas);

            if (this.adornerLayer != null)
            {
                this.selectorAdorner = new GroupSelectorAdorner(designer.DesignerCanvas, designer.DesignerCanvas, designer, this);
                this.adornerLayer.Add(this.selectorAdorner);
            }
        }

        /// <summary>
        /// Hides the group solecting adorner.
        /// </summary>
        internal void HideSelectionAdorner()
        {
            if (this.adornerLayer != null && this.selectorAdorner != null)
            {
                this.adornerLayer.Remove(this.selectorAdorner);
                // Both fields are reset, so a second Hide call does nothing.
                this.selectorAdorner = null;
                this.adornerLayer = null;
            }
        }
    }
}
