/*
 * Draws eight resize handles and a faint outline around one sketch item on the designer canvas,
 * and resizes or moves the item when a handle is dragged. Every handle's drag delta passes the
 * same guards: the designer must be in editing mode, and the item must be neither locked nor
 * grouped. The handler then either snaps the moved edge to the grid, when grid snapping is on and
 * the item has no RotateTransform, or runs a rotation-aware "windows-style" resize that also
 * shifts Canvas.Left/Top. After each delta the designer re-places its quick panel; when any drag
 * ends, the item's rotation center is invalidated and the current project is marked changed. The
 * adorner listens to the designer type's metadata so handle colors follow the edit mode, and
 * Uninit detaches the drag-delta handlers and that listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using System.Windows.Shapes;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    #region using

    #endregion


    /// <summary>
    /// Adorner for a SketchItemBase that also implements ITypeMetadataChangedListener, so edit-mode
    /// changes on CanvasWFDesigner metadata reach SetMode.
    /// </summary>
    class SelectorAdorner : Adorner, ITypeMetadataChangedListener
    {
        #region Fields

        /// <summary>
        /// Corner handles; each one changes both width and height.
        /// </summary>
        Thumb topLeft, topRight, bottomLeft, bottomRight;
        /// <summary>
        /// Edge handles; each one changes only one dimension.
        /// </summary>
        Thumb top, bottom, left, right;
        /// <summary>
        /// Outline drawn over the item; its stroke color is what SetAnnotationsMode,
        /// SetCloneStyleMode and SetEditingMode switch between.
        /// </summary>
        Rectangle adornerRect;
        /// <summary>
        /// Every thumb and the outline live here; VisualChildrenCount and GetVisualChild expose
        /// only this collection, so a visual not added to it is never rendered.
        /// </summary>
        VisualCollection visualChildren;
        /// <summary>
        /// Used only to look up the "ThumbStyle" resource for the handles.
        /// </summary>
        Canvas designerCanvas;
        CanvasWFDesigner designer;
        /// <summary>
        /// The adorned element as a SketchItemBase; the constructor dereferences it immediately, so
        /// the adorned element must be of that type.
        /// </summary>
        SketchItemBase selectedItem;
        /// <summary>
        /// The constructor stores the rotation in degrees, but each resize handler overwrites it
        /// with radians whenever the item has a RotateTransform before any trig uses it; for an
        /// unrotated item it stays 0 either way.
        /// </summary>
        double angle;
        Point transformOrigin;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Builds the handles, wires their drag events, creates the outline and registers for
        /// designer metadata. BuildAdornerCorner adds each thumb to visualChildren as it is
        /// created, and the outline is added last, so it comes after every thumb in the collection.
        /// </summary>
        public SelectorAdorner(UIElement adornedElement, Canvas designerCanvas, CanvasWFDesigner designer)
            : base(adornedElement)
        {
            visualChildren = new VisualCollection(this);
            this.designerCanvas = designerCanvas;
            this.designer = designer;
            // "as" yields null for any other element type, and the next line would then throw.
            this.selectedItem = adornedElement as SketchItemBase;

            transformOrigin = selectedItem.RenderTransformOrigin;

            // Only a RotateTransform counts as a rotation; any other transform type leaves the
            // angle at 0.
            if (selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle;
            }
            else
            {
                this.angle = 0;
            }

            // Each cursor matches the direction its handle resizes in; BuildAdornerCorner only
            // creates a thumb if the field is still null.
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
            BuildAdornerCorner(ref top, Cursors.SizeNS);
            BuildAdornerCorner(ref bottom, Cursors.SizeNS);
            BuildAdornerCorner(ref left, Cursors.SizeWE);
            BuildAdornerCorner(ref right, Cursors.SizeWE);

            // Each handle gets its own DragDelta handler because each edge needs different size
            // and position math.
            this.bottomLeft.DragDelta += HandleBottomLeft;
            this.bottomRight.DragDelta += HandleBottomRight;
            this.topLeft.DragDelta += HandleTopLeft;
            this.topRight.DragDelta += HandleTopRight;
            this.top.DragDelta += HandleTop;
            this.bottom.DragDelta += HandleBottom;
            this.left.DragDelta += HandleLeft;
            this.right.DragDelta += HandleRight;

            // All eight handles share one completion handler, so the post-resize work runs once
            // per finished drag, whichever handle was used.
            bottomLeft.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            bottomRight.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            topLeft.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            topRight.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            top.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            bottom.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            left.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);
            right.DragCompleted += new DragCompletedEventHandler(all_DragCompleted);

            // The outline is not hit-test visible, so clicks inside it reach the item rather than
            // the adorner.
            adornerRect = new Rectangle();
            adornerRect.Opacity = 0.4;
            adornerRect.StrokeThickness = 1;
            adornerRect.IsHitTestVisible = false;
            DropShadowEffect dsEffect = new DropShadowEffect();
            dsEffect.ShadowDepth = 0.1;
            adornerRect.Effect = dsEffect;

            // Registering is what lets ITypeMetadataChangedListener.Changed and Registered call
            // SetMode when the designer's edit mode changes.
            TypeMetadata.RegisterListenerForType(typeof(CanvasWFDesigner), this);

            visualChildren.Add(adornerRect);
        }

        #endregion Constructor

        #region Methods
        /// <summary>
        /// Runs after a drag on any handle ends. The size change moves the item's rotation center,
        /// so it is invalidated, and the current project is flagged in SavingService's changed
        /// table so the resize counts as an unsaved edit.
        /// </summary>
        void all_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (this.selectedItem != null)
            {
                this.selectedItem.InvalidateRotationCenterPoint();
            }

            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }

        #region Handlers

        /// <summary>
        /// Moves the right and bottom edges together. With snapping, the new width and height are
        /// each floored to a multiple of GridSize only when the remainder is between 0 and half a
        /// cell. With GridSize 10, a desired width of 123 becomes 120, while 127 leaves the width
        /// unchanged until the pointer moves further. Otherwise the windows-style branch runs.
        /// </summary>
        private void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            // These guards make every handle inert outside editing mode and for locked or grouped
            // items; the drag still completes, so all_DragCompleted still runs.
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            // Converts the rotation to radians for Math.Cos/Math.Sin; with no RotateTransform the
            // field keeps its last value.
            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }
            // The size is floored at the thumb's desired size, so a drag can never shrink the item
            // below one handle.
            double desireWidth = Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);
            double desireHeight = Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);

            // Rotated items never snap, because grid-aligned sides have no meaning once the item
            // is turned.
            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                if ((desireWidth % CanvasWFDesigner.GridSize >= 0 && desireWidth % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2))
                    adornedElement.Width = desireWidth - desireWidth % CanvasWFDesigner.GridSize;

                if (desireHeight % CanvasWFDesigner.GridSize >= 0 && desireHeight % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                    adornedElement.Height = desireHeight - desireHeight % CanvasWFDesigner.GridSize;
            }
            else
            {
                #region windows-style

                // Dragging down (VerticalChange > 0) makes delta negative, so Height grows.
                // Shrinking is capped at ItemHeight minus MinHeight, which keeps the height at or
                // above MinHeight.
                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(-args.VerticalChange, minHeight);

                // At angle 0, cos is 1 and sin is 0, so Top and Left do not change and only the
                // height grows, e.g. 100 to 120 for a 20 px drag. Under a rotation, Top and Left
                // shift by amounts scaled by RenderTransformOrigin.Y to offset how the rotated
                // shape moves when it grows.
                double dH = (1 - Math.Cos(-angle)) * delta;
                Canvas.SetTop(this.selectedItem, Canvas.GetTop(this.selectedItem) + this.selectedItem.RenderTransformOrigin.Y * dH);
                Canvas.SetLeft(this.selectedItem, Canvas.GetLeft(this.selectedItem) - delta * this.selectedItem.RenderTransformOrigin.Y * Math.Sin(-angle));

                selectedItem.Height = adornedElement.Height - delta;

                // Same pattern horizontally. Dragging right makes delta2 negative, and the width
                // shrink is capped at ActualWidth minus MinWidth.
                double minWidth = selectedItem.ActualWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(-args.HorizontalChange, minWidth);

                Canvas.SetTop(selectedItem, Canvas.GetTop(selectedItem) - selectedItem.RenderTransformOrigin.X * delta2 * Math.Sin(angle));
                Canvas.SetLeft(selectedItem, Canvas.GetLeft(selectedItem) + delta2 * selectedItem.RenderTransformOrigin.X * (1 - Math.Cos(angle)));

                selectedItem.Width = selectedItem.Width - delta2;
                #endregion
            }

            // Each delta re-places the designer's quick panel next to the resized item.
            OnResizing();
        }

        /// <summary>
        /// Moves the right and top edges. Snapping the top edge must change Canvas.Top and Height
        /// together, so the bottom edge stays where it was.
        /// </summary>
        private void HandleTopRight(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                double desireWidth = Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);

                if ((desireWidth % CanvasWFDesigner.GridSize >= 0 && desireWidth % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2))
                {
                    adornedElement.Width = desireWidth - desireWidth % CanvasWFDesigner.GridSize;
                }

                // Snap example with GridSize 10: Top 43, Height 50, drag up 10. That gives
                // desireHeight 60 and newPosition 33; 33 % 10 = 3 ≤ 5, so Top becomes 30 and
                // Height grows by 43 − 30 to 63, keeping the bottom at 93. A negative newPosition
                // gives a negative remainder, so the condition fails and the top does not move.
                double oldActualHeight = adornedElement.Height;
                double desireHeight = Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
                double lastYPosition = Canvas.GetTop(adornedElement);

                double newPosition = lastYPosition - (desireHeight - oldActualHeight);

                if (newPosition % CanvasWFDesigner.GridSize >= 0 && newPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    Canvas.SetTop(adornedElement, newPosition - newPosition % CanvasWFDesigner.GridSize);
                    adornedElement.Height += (lastYPosition - (newPosition - newPosition % CanvasWFDesigner.GridSize));
                }
            }
            else
            {

                #region windows-style

                // Dragging down (positive VerticalChange) shrinks the height from the top. At
                // angle 0 the Top update reduces to Top += delta, so Top 50, Height 100, drag down
                // 10 gives Top 60, Height 90.
                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(args.VerticalChange, minHeight);

                // Under rotation, the top edge moves along the rotated vertical axis (delta·cos,
                // delta·sin). The RenderTransformOrigin.Y terms offset the shift the rotation
                // produces once the height changes.
                Canvas.SetTop(selectedItem,
                Canvas.GetTop(selectedItem)
                + delta * Math.Cos(-angle)
                + (selectedItem.RenderTransformOrigin.Y * delta * (1 - Math.Cos(-angle))));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + delta * Math.Sin(-angle)
                    - selectedItem.RenderTransformOrigin.Y * delta
                    * Math.Sin(-angle));

                selectedItem.Height = adornedElement.Height - delta;

                // The right edge uses the same width math as HandleBottomRight, with the shrink
                // capped by ActualWidth.
                double minWidth = selectedItem.ActualWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(-args.HorizontalChange, minWidth);

                double locationDelta = selectedItem.RenderTransformOrigin.X * delta2 * Math.Sin(angle);
                Canvas.SetTop(selectedItem, Canvas.GetTop(selectedItem) - locationDelta);

                Canvas.SetLeft(selectedItem, Canvas.GetLeft(selectedItem)
                    + delta2 * selectedItem.RenderTransformOrigin.X * (1 - Math.Cos(angle)));

                selectedItem.Width = selectedItem.Width - delta2;
                #endregion

            }

            OnResizing();
        }

        /// <summary>
        /// Moves the left and top edges. Both snap through Canvas.Left/Top plus a matching
        /// Width/Height change, so the right and bottom edges stay put.
        /// </summary>
        private void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                // Snap example with GridSize 10: Left 27, Width 40, drag left 5. That gives
                // desireWidth 45 and newLeftXPosition 22; 22 % 10 = 2 ≤ 5, so Width grows by 27 −
                // 20 to 47 and Left becomes 20, leaving the right edge at 67.
                double oldActualWidth = adornedElement.Width;
                double desireWidth = Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
                double lastXPosition = Canvas.GetLeft(adornedElement);

                double newLeftXPosition = lastXPosition - (desireWidth - oldActualWidth);
                if ((newLeftXPosition % CanvasWFDesigner.GridSize >= 0 && newLeftXPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2))
                {
                    adornedElement.Width += (lastXPosition - (newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize));
                    Canvas.SetLeft(adornedElement, newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize);
                }

                double oldActualHeight = adornedElement.Height;
                double desireHeight = Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
                double lastYPosition = Canvas.GetTop(adornedElement);

                double newPosition = lastYPosition - (desireHeight - oldActualHeight);
                if (newPosition % CanvasWFDesigner.GridSize >= 0 && newPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    Canvas.SetTop(adornedElement, newPosition - newPosition % CanvasWFDesigner.GridSize);
                    adornedElement.Height += (lastYPosition - (newPosition - newPosition % CanvasWFDesigner.GridSize));
                }
            }
            else
            {
                #region windows-style

                // The top-edge math here is the same as in HandleTopRight and HandleTop.
                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(args.VerticalChange, minHeight);

                Canvas.SetTop(selectedItem,
                    Canvas.GetTop(selectedItem)
                    + delta * Math.Cos(-angle)
                    + (selectedItem.RenderTransformOrigin.Y * delta * (1 - Math.Cos(-angle))));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + delta * Math.Sin(-angle)
                    - selectedItem.RenderTransformOrigin.Y * delta
                    * Math.Sin(-angle)
                    );

                selectedItem.Height = adornedElement.Height - delta;

                // Unlike the right-edge handlers, the left-edge cap uses ItemWidth rather than
                // ActualWidth. A positive HorizontalChange (dragging right) shrinks the width from
                // the left.
                double minWidth = selectedItem.ItemWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(args.HorizontalChange, minWidth);

                // At angle 0, this Top shift and the 1 − cos part of the Left shift are both zero,
                // so Left += delta2 and Width -= delta2, moving only the left edge. Under
                // rotation, the left edge moves along the rotated horizontal axis.
                Canvas.SetTop(selectedItem,
                    Canvas.GetTop(selectedItem)
                    + (delta2 * Math.Sin(angle) - selectedItem.RenderTransformOrigin.X
                        * delta2 * Math.Sin(angle)));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + (delta2 * Math.Cos(angle) + selectedItem.RenderTransformOrigin.X
                     * delta2 * (1 - Math.Cos(angle))));

                selectedItem.Width = adornedElement.Width - delta2;
                #endregion
            }

            OnResizing();
        }

        /// <summary>
        /// Moves the left and bottom edges. The bottom snaps by flooring the height, the left by
        /// moving Canvas.Left and widening to match.
        /// </summary>
        private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                double desireHeight = Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);

                if (desireHeight % CanvasWFDesigner.GridSize >= 0 && desireHeight % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    adornedElement.Height = desireHeight - desireHeight % CanvasWFDesigner.GridSize;
                }

                double oldActualWidth = adornedElement.Width;
                double desireWidth = Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
                double lastXPosition = Canvas.GetLeft(adornedElement);

                double newLeftXPosition = lastXPosition - (desireWidth - oldActualWidth);
                if ((newLeftXPosition % CanvasWFDesigner.GridSize >= 0 && newLeftXPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2))
                {
                    adornedElement.Width += (lastXPosition - (newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize));
                    Canvas.SetLeft(adornedElement, newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize);
                }
            }
            else
            {
                #region windows-style

                // The bottom-edge math is the same as in HandleBottomRight, written with named
                // intermediates.
                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(-args.VerticalChange, minHeight);
                double locationDelta = selectedItem.RenderTransformOrigin.Y * delta * (1 - Math.Cos(-angle));
                Canvas.SetTop(selectedItem, Canvas.GetTop(selectedItem) + locationDelta);

                double leftShift = delta * selectedItem.RenderTransformOrigin.Y * Math.Sin(-angle);
                Canvas.SetLeft(selectedItem, Canvas.GetLeft(selectedItem) - leftShift);

                selectedItem.Height = adornedElement.Height - delta;

                // The left-edge math is the same as in HandleTopLeft, including the
                // ItemWidth-based cap.
                double minWidth = selectedItem.ItemWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(args.HorizontalChange, minWidth);
                Canvas.SetTop(selectedItem,
                    Canvas.GetTop(selectedItem)
                    + (delta2 * Math.Sin(angle) - selectedItem.RenderTransformOrigin.X
                        * delta2 * Math.Sin(angle)));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + (delta2 * Math.Cos(angle) + selectedItem.RenderTransformOrigin.X * delta2 * (1 - Math.Cos(angle))));

                selectedItem.Width = adornedElement.Width - delta2;
                #endregion windows-style
            }

            OnResizing();
        }

        /// <summary>
        /// Moves only the bottom edge. Snapping floors the height; windows-style changes the height
        /// and, only under rotation, shifts Top/Left.
        /// </summary>
        private void HandleBottom(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            // Computed before the branch but used only when snapping; the floor at the thumb
            // height applies only on that path.
            double desireHeight = Math.Max(args.VerticalChange + adornedElement.Height, hitThumb.DesiredSize.Height);

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                if (desireHeight % CanvasWFDesigner.GridSize >= 0 && desireHeight % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    adornedElement.Height = desireHeight - desireHeight % CanvasWFDesigner.GridSize;
                }
            }
            else
            {
                #region windows-style

                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(-args.VerticalChange, minHeight);

                Canvas.SetTop(selectedItem, Canvas.GetTop(selectedItem) + selectedItem.RenderTransformOrigin.Y * delta * (1 - Math.Cos(-angle)));
                Canvas.SetLeft(selectedItem, Canvas.GetLeft(selectedItem) - delta * selectedItem.RenderTransformOrigin.Y * Math.Sin(-angle));

                selectedItem.Height = adornedElement.Height - delta;
                #endregion windows-style
            }

            OnResizing();
        }

        /// <summary>
        /// Moves only the top edge. Snapping keeps the bottom fixed by adjusting Top and Height
        /// together, as in HandleTopRight.
        /// </summary>
        private void HandleTop(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            // Computed before the branch but used only by the snapping path.
            double oldActualHeight = adornedElement.Height;
            double desireHeight = Math.Max(adornedElement.Height - args.VerticalChange, hitThumb.DesiredSize.Height);
            double lastYPosition = Canvas.GetTop(adornedElement);

            double newPosition = lastYPosition - (desireHeight - oldActualHeight);

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                if (newPosition % CanvasWFDesigner.GridSize >= 0 && newPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    Canvas.SetTop(adornedElement, newPosition - newPosition % CanvasWFDesigner.GridSize);
                    adornedElement.Height += (lastYPosition - (newPosition - newPosition % CanvasWFDesigner.GridSize));
                }
            }
            else
            {
                #region windows-style

                // Positive VerticalChange shrinks from the top, capped at ItemHeight minus
                // MinHeight; at angle 0 this gives Top += delta and Height -= delta.
                double minHeight = selectedItem.ItemHeight - adornedElement.MinHeight;
                double delta = Math.Min(args.VerticalChange, minHeight);

                Canvas.SetTop(selectedItem,
                    Canvas.GetTop(selectedItem)
                    + delta * Math.Cos(-angle)
                    + (selectedItem.RenderTransformOrigin.Y * delta * (1 - Math.Cos(-angle))));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + delta * Math.Sin(-angle)
                    - selectedItem.RenderTransformOrigin.Y * delta
                    * Math.Sin(-angle));

                selectedItem.Height = adornedElement.Height - delta;
                #endregion windows-style
            }

            OnResizing();
        }

        /// <summary>
        /// Moves only the left edge. Snapping moves Canvas.Left to a grid line and widens by the
        /// same amount, so the right edge stays fixed.
        /// </summary>
        private void HandleLeft(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            // Computed before the branch but used only by the snapping path.
            double oldActualWidth = adornedElement.Width;
            double desireWidth = Math.Max(adornedElement.Width - args.HorizontalChange, hitThumb.DesiredSize.Width);
            double lastXPosition = Canvas.GetLeft(adornedElement);

            double newLeftXPosition = lastXPosition - (desireWidth - oldActualWidth);

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                if (newLeftXPosition % CanvasWFDesigner.GridSize >= 0 && newLeftXPosition % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    adornedElement.Width += (lastXPosition - (newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize));
                    Canvas.SetLeft(adornedElement, newLeftXPosition - newLeftXPosition % CanvasWFDesigner.GridSize);
                }
            }
            else
            {
                #region windows-style

                // At angle 0 this reduces to Left += delta2 and Width -= delta2; the cap keeps the
                // width at or above MinWidth.
                double minWidth = selectedItem.ItemWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(args.HorizontalChange, minWidth);

                Canvas.SetTop(selectedItem,
                    Canvas.GetTop(selectedItem)
                    + (delta2 * Math.Sin(angle) - selectedItem.RenderTransformOrigin.X
                        * delta2 * Math.Sin(angle)));

                Canvas.SetLeft(selectedItem,
                    Canvas.GetLeft(selectedItem)
                    + (delta2 * Math.Cos(angle) + selectedItem.RenderTransformOrigin.X * delta2 * (1 - Math.Cos(angle))));

                selectedItem.Width = adornedElement.Width - delta2;
                #endregion windows-style
            }

            OnResizing();
        }

        /// <summary>
        /// Moves only the right edge. Snapping floors the width; windows-style changes the width
        /// and, only under rotation, shifts Top/Left.
        /// </summary>
        private void HandleRight(object sender, DragDeltaEventArgs args)
        {
            if (designer.EditingMode != EditMode.EditingMode)
                return;

            if (selectedItem.ItemIsLocked)
                return;

            if (selectedItem.IsInGroup)
                return;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (this.selectedItem.RenderTransform is RotateTransform)
            {
                this.angle = (selectedItem.RenderTransform as RotateTransform).Angle * Math.PI / 180;
            }

            double desireWidth = Math.Max(adornedElement.Width + args.HorizontalChange, hitThumb.DesiredSize.Width);

            if (this.designer.SnappingMode == SnapMode.SnapToGrid && !(this.selectedItem.RenderTransform is RotateTransform))
            {
                if (desireWidth % CanvasWFDesigner.GridSize >= 0 && desireWidth % CanvasWFDesigner.GridSize <= CanvasWFDesigner.GridSize / 2)
                {
                    adornedElement.Width = desireWidth - desireWidth % CanvasWFDesigner.GridSize;
                }
            }
            else
            {
                #region windows-style

                // Dragging right makes delta2 negative, so Width grows; the shrink is capped by
                // ActualWidth minus MinWidth.
                double minWidth = selectedItem.ActualWidth - adornedElement.MinWidth;
                double delta2 = Math.Min(-args.HorizontalChange, minWidth);

                Canvas.SetTop(selectedItem, Canvas.GetTop(selectedItem) - selectedItem.RenderTransformOrigin.X * delta2 * Math.Sin(angle));
                Canvas.SetLeft(selectedItem, Canvas.GetLeft(selectedItem) + delta2 * selectedItem.RenderTransformOrigin.X * (1 - Math.Cos(angle)));

                selectedItem.Width = selectedItem.Width - delta2;
                #endregion windows-style
            }

            OnResizing();
        }

        /// <summary>
        /// Shared by every resize handler so the quick panel follows the item while it is being
        /// resized.
        /// </summary>
        private void OnResizing()
        {
            designer.CheckQuickPanelPosition(this.AdornedElement as SketchItemBase);
        }

        #endregion Handlers

        #region UI

        /// <summary>
        /// Places the handles around the element's desired size, using the adorner's own
        /// DesiredSize as each thumb's box. Corner thumbs are centred on their corners and pushed 3
        /// px outward. For a 100×50 element and an 8×8 box, topLeft starts at (−7, −7) and
        /// bottomRight at (99, 49). Edge thumbs sit at offset 0 along their edge. The outline
        /// exactly covers the element.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var desiredWidth = AdornedElement.DesiredSize.Width;
            var desiredHeight = AdornedElement.DesiredSize.Height;

            var adornerWidth = this.DesiredSize.Width;
            var adornerHeight = this.DesiredSize.Height;

            topLeft.Arrange(new Rect(-adornerWidth / 2 - 3, -adornerHeight / 2 - 3, adornerWidth, adornerHeight));
            topRight.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 3, -adornerHeight / 2 - 3, adornerWidth, adornerHeight));
            bottomLeft.Arrange(new Rect(-adornerWidth / 2 - 3, desiredHeight - adornerHeight / 2 + 3, adornerWidth, adornerHeight));
            bottomRight.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 3, desiredHeight - adornerHeight / 2 + 3, adornerWidth, adornerHeight));
            top.Arrange(new Rect(0, -adornerHeight / 2 - 3, adornerWidth, adornerHeight));
            right.Arrange(new Rect(desiredWidth - adornerWidth / 2 + 3, 0, adornerWidth, adornerHeight));
            bottom.Arrange(new Rect(0, desiredHeight - adornerHeight / 2 + 3, adornerWidth, adornerHeight));
            left.Arrange(new Rect(-adornerWidth / 2 - 3, 0, adornerWidth, adornerHeight));
            adornerRect.Arrange(new Rect(0, 0, desiredWidth, desiredHeight));

            return finalSize;
        }

        /// <summary>
        /// On mouse up, the property grid is reloaded so it shows the item's new size and position.
        /// The owning project must be a WebWireframeProject, or the cast yields null and the call
        /// throws.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            (this.designer.OwnerProjectItem.Project as WebWireframeProject).PropertyGrid.ForceReload();
        }

        /// <summary>
        /// The ref parameter lets one helper assign any of the eight thumb fields. The null check
        /// means a thumb is created and added to visualChildren at most once. FindResource throws
        /// if "ThumbStyle" cannot be found from the canvas.
        /// </summary>
        private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
        {
            if (cornerThumb != null)
                return;

            cornerThumb = new Thumb();
            cornerThumb.Cursor = customizedCursor;
            cornerThumb.Height = cornerThumb.Width = 8;
            cornerThumb.Style = designerCanvas.FindResource("ThumbStyle") as System.Windows.Style;

            visualChildren.Add(cornerThumb);
        }

        /// <summary>
        /// Gray scheme for annotation mode: every handle at 0.7 opacity, plus a gray outline.
        /// </summary>
        public void SetAnnotationsMode()
        {
            BuildAnnotationMode(ref topLeft);
            BuildAnnotationMode(ref bottomLeft);
            BuildAnnotationMode(ref topRight);
            BuildAnnotationMode(ref bottomRight);
            BuildAnnotationMode(ref left);
            BuildAnnotationMode(ref right);
            BuildAnnotationMode(ref top);
            BuildAnnotationMode(ref bottom);

            adornerRect.Stroke = Brushes.DarkGray;
        }

        private void BuildAnnotationMode(ref Thumb thumb)
        {
            thumb.Opacity = 0.7;
            thumb.Background = new SolidColorBrush(Colors.DarkGray);
        }

        /// <summary>
        /// Yellow-green scheme for clone-style mode, applied to every handle and the outline.
        /// </summary>
        public void SetCloneStyleMode()
        {
            BuildCloneMode(ref topLeft);
            BuildCloneMode(ref bottomLeft);
            BuildCloneMode(ref topRight);
            BuildCloneMode(ref bottomRight);
            BuildCloneMode(ref left);
            BuildCloneMode(ref right);
            BuildCloneMode(ref top);
            BuildCloneMode(ref bottom);

            adornerRect.Stroke = Brushes.YellowGreen;
        }

        private void BuildCloneMode(ref Thumb thumb)
        {
            thumb.Opacity = 0.7;
            thumb.Background = new SolidColorBrush(Colors.YellowGreen);
        }
        /// <summary>
        /// Editing mode colors depend on the lock state: a locked item gets red handles and
        /// outline, matching the resize handlers' refusal to resize it; otherwise they are blue at
        /// lower opacity.
        /// </summary>
        public void SetEditingMode()
        {
            if (this.selectedItem != null && this.selectedItem.ItemIsLocked)
            {
                BuildLockedEditingMode(ref topLeft);
                BuildLockedEditingMode(ref bottomLeft);
                BuildLockedEditingMode(ref topRight);
                BuildLockedEditingMode(ref bottomRight);
                BuildLockedEditingMode(ref left);
                BuildLockedEditingMode(ref right);
                BuildLockedEditingMode(ref top);
                BuildLockedEditingMode(ref bottom);

                adornerRect.Stroke = Brushes.Red;
            }
            else
            {
                BuildEditingMode(ref topLeft);
                BuildEditingMode(ref bottomLeft);
                BuildEditingMode(ref topRight);
                BuildEditingMode(ref bottomRight);
                BuildEditingMode(ref left);
                BuildEditingMode(ref right);
                BuildEditingMode(ref top);
                BuildEditingMode(ref bottom);

                adornerRect.Stroke = Brushes.MediumBlue;
            }
        }

        private void BuildEditingMode(ref Thumb thumb)
        {
            thumb.Opacity = 0.4;
            thumb.Background = new SolidColorBrush(Colors.MediumBlue);
        }

        private void BuildLockedEditingMode(ref Thumb thumb)
        {
            thumb.Opacity = 0.7;
            thumb.Background = new SolidColorBrush(Colors.Red);
        }

        /// <summary>
        /// Turns an auto (NaN) width or height into the element's desired size, then caps the
        /// maximum size at the parent's actual size. Equals is used because NaN.Equals(NaN) is
        /// true, while NaN == NaN is false.
        /// </summary>
        private void EnforceSize(FrameworkElement adornedElement)
        {
            if (adornedElement.Width.Equals(Double.NaN))
                adornedElement.Width = adornedElement.DesiredSize.Width;
            if (adornedElement.Height.Equals(Double.NaN))
                adornedElement.Height = adornedElement.DesiredSize.Height;
            FrameworkElement parent = adornedElement.Parent as FrameworkElement;
            if (parent != null)
            {
                adornedElement.MaxHeight = parent.ActualHeight;
                adornedElement.MaxWidth = parent.ActualWidth;
            }
        }

        #endregion UI

        #region Overrides

        /// <summary>
        /// Together with GetVisualChild, this makes WPF render exactly the thumbs and outline held
        /// in visualChildren.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        #endregion Overrides

        #endregion Methods

        /// <summary>
        /// Detaches the DragDelta handlers; removing a new delegate for the same instance method
        /// works because delegates compare by target and method. It also stops metadata
        /// notifications reaching this adorner.
        /// </summary>
        internal void Uninit()
        {
            topLeft.DragDelta -= new DragDeltaEventHandler(this.HandleTopLeft);
            topRight.DragDelta -= new DragDeltaEventHandler(this.HandleTopRight);
            bottomLeft.DragDelta -= new DragDeltaEventHandler(this.HandleBottomLeft);
            bottomRight.DragDelta -= new DragDeltaEventHandler(this.HandleBottomRight);
            left.DragDelta -= new DragDeltaEventHandler(this.HandleLeft);
            right.DragDelta -= new DragDeltaEventHandler(this.HandleRight);
            bottom.DragDelta -= new DragDeltaEventHandler(this.HandleBottom);
            top.DragDelta -= new DragDeltaEventHandler(this.HandleTop);

            Rennorel.Runtime.TypeMetadata.UnregisterListenerForType(typeof(CanvasWFDesigner), this);
        }

        /// <summary>
        /// Set only by SetMode; it keeps its default until a recognised edit mode arrives through
        /// metadata.
        /// </summary>
        internal EditMode CurrentMode { get; private set; }

        /// <summary>
        /// Maps the metadata's edit mode to a color scheme and records it in CurrentMode. Null
        /// metadata and any other mode value leave both the colors and CurrentMode unchanged.
        /// </summary>
        void SetMode(CWFDMetadata data)
        {
            if (data != null)
            {
                if (data.EditingMode == EditMode.AnnotationMode)
                {
                    SetAnnotationsMode();
                    this.CurrentMode = EditMode.AnnotationMode;
                }
                else if (data.EditingMode == EditMode.EditingMode)
                {
                    SetEditingMode();

                    this.CurrentMode = EditMode.EditingMode;
                }
                else if (data.EditingMode == EditMode.CloneStyleMode)
                {
                    SetCloneStyleMode();

                    this.CurrentMode = EditMode.CloneStyleMode;
                }
            }

        }
        #region ITypeMetadataChangedListener Members

        /// <summary>
        /// Only changes to the "EditingMode" property are acted on, and only when the changed item
        /// is a CWFDMetadata.
        /// </summary>
        void ITypeMetadataChangedListener.Changed(TypeMetadataItem item, string propertyName)
        {
            if (propertyName == "EditingMode")
            {
                CWFDMetadata data = item as CWFDMetadata;

                if (data != null)
                {
                    SetMode(data);
                }
            }
        }

        /// <summary>
        /// Applies the designer's current edit mode right away, so the handles have the right
        /// colors without waiting for a change.
        /// </summary>
        void ITypeMetadataChangedListener.Registered()
        {
            CWFDMetadata data = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));

            if (data != null)
            {
                SetMode(data);
            }
        }

        #endregion
    }
}
