/*
 * Sketch item for a scrollable panel that hosts child sketch items inside an inner container
 * canvas. Its scroll-area width and height appear in the property grid under "Content", and
 * changes are reported through OnPropertyChanged. When the panel is removed, it removes each item
 * its container canvas reports through the designer. Serialization saves the inner canvas's
 * UniqueId under "#ContainerCanvasUid" and writes it back on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Xml;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Lógica de interacción para ScrollPanel.xaml
    /// </summary>
    public partial class ScrollPanel : SketchItemCommonUI
    {
        /// <summary>
        /// Backing field for ItemScrollAreaWidth; no bounds are checked, so zero or negative values
        /// are stored as given.
        /// </summary>
        private int scrollAreaWidth;

        private int scrollAreaHeight;

        /// <summary>
        /// Constructor vacío para serialización
        /// </summary>
        public ScrollPanel()
        {
            // Unlike the designer constructor, this one sets no area size and registers no events.
            InitializeComponent();
        }

        /// <param name="da">Diseñador donde se crea el control</param> 
        public ScrollPanel(CanvasWFDesigner da)
            : base(da)
        {
            InitializeComponent();

            // Propiedades de objetos por defecto

            ItemScrollAreaWidth = 1000;
            // A new panel starts with a 1000 by 1000 scroll area.
            ItemScrollAreaHeight = 1000;

            // Eventos de ítems

            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
        }

        [PublicProperty]
        [PropertyDecorName("Area Width")]
        [PropertyCategory("Content")]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        public int ItemScrollAreaWidth
        {
            get { return scrollAreaWidth; }
            set
            {
                scrollAreaWidth = value;
                // The string must match the property name exactly, or bindings listening for the
                // change will not update.
                OnPropertyChanged("ItemScrollAreaWidth");
            }
        }
        
        [PropertyCategory("Content")]
        [PublicProperty]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        [PropertyDecorName("Area Height")]
        public int ItemScrollAreaHeight
        {
            get { return scrollAreaHeight; }
            set
            {
                scrollAreaHeight = value;
                OnPropertyChanged("ItemScrollAreaHeight");
            }
        }

        public IEnumerable<SketchItemBase> Children
        {
            // Only elements of type SketchItemBase in the items area are returned, and the query
            // runs again each time it is enumerated.
            get { return containerCanvas.itemsArea.Children.OfType<SketchItemBase>(); }
        }

        /// <summary>
        /// The items of the scroll area leave the page with the panel, as a TabPanel's do.
        /// </summary>
        internal override void OnRemoving()
        {
            base.OnRemoving();

            // Each item is removed with itemsArea named as its parent.
            foreach (var item in containerCanvas.GetContainerControls())
            {
                this.Designer.RemoveItem(item, containerCanvas.itemsArea);
            }
        }

        public Guid ContainerUid
        {
            get { return containerCanvas.UniqueId; }
        }

        public override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);            
            // This stored value is the key that SetObjectInfo_Version_1_0 reads back.
            info.AddItem("#ContainerCanvasUid", containerCanvas.UniqueId);
        }

        public override void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            base.SetObjectInfo_Version_1_0(info);
            
            info.Items.UseByKeySafe("#ContainerCanvasUid", delegate(object val)
            {
                // The cast needs the stored value to be a boxed Guid.
                containerCanvas.UniqueId = (Guid)val;
            });
        }
    }
}
