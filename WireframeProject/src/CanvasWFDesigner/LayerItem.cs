/*
 * Describes one layer of a screen or master page: its id, index, name, owning item id, and a
 * canvas the designer creates for it. The canvas starts hidden. IsInPreviewMode shows it at 40%
 * opacity and, when turned off, hides it again unless the layer is selected; setting IsSelected
 * alone does not touch the canvas. Name, IsSelected and IsInPreviewMode raise PropertyChanged so
 * bound views update.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// A layer of a screen: its own canvas in the designer. A layer is shown when selected or in
    /// preview (at 40% opacity, like the default layer's preview).
    /// </summary>
    public class LayerItem : IUnique, INotifyPropertyChanged
    {
        Guid uniqueId;
        string name;
        bool isSelected;
        bool isInPreviewMode;

        public LayerItem(int index, string name, CanvasWFDesigner designer)
            : this(index, name, designer, Guid.NewGuid())
        {
        }

        /// <summary>
        /// The designer must already have an OwnerProjectItem, whose id becomes ParentItemUid. The
        /// uid argument lets a caller reuse an existing id instead of a new Guid.
        /// </summary>
        public LayerItem(int index, string name, CanvasWFDesigner designer, Guid uid)
        {
            this.uniqueId = uid;
            this.name = name;
            LayerIndex = index;
            ParentItemUid = designer.OwnerProjectItem.UniqueId;
            Canvas = designer.CreateLayerCanvas();
            Canvas.Visibility = Visibility.Hidden;
        }

        public Guid UniqueId { get { return uniqueId; } }

        /// <summary>
        /// The screen (or master page) that owns the layer.
        /// </summary>
        public Guid ParentItemUid { get; private set; }

        public int LayerIndex { get; private set; }

        public Canvas Canvas { get; private set; }

        public bool IsClickThru { get; set; }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public Brush Background
        {
            get { return Canvas.Background; }
            set { Canvas.Background = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsInPreviewMode
        {
            get { return isInPreviewMode; }
            set
            {
                isInPreviewMode = value;
                // Opacity follows the flag both ways: true gives 0.4 and false restores 1.
                Canvas.Opacity = value ? 0.4d : 1d;
                if (value)
                {
                    Canvas.Visibility = Visibility.Visible;
                }
                else if (!IsSelected)
                {
                    Canvas.Visibility = Visibility.Hidden;
                }
                OnPropertyChanged("IsInPreviewMode");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
