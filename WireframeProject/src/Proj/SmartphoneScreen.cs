/*
 * Project item for a phone screen. It names CanvasWFDesignerSmartphone as its designer, keeps a
 * canvas background brush and saves that brush alongside the base item's data. Setting the
 * background also repaints a designer that is already open.
 */
using System;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.Proj
{
    /// <summary>
    /// A screen drawn inside a phone frame (CanvasWFDesignerSmartphone).
    /// </summary>
    [ProjectAllowed(typeof(WebWireframeProject))]
    [ItemIcon("pack://application:,,,/WireframeProject;component/Resources/Icons/screen.png")]
    [ItemTitle("Smartphone Screen")]
    public class SmartphoneScreen : WFItem
    {
        public override string IconInExplorer
        {
            get
            {
                // The icon is fixed; the setter still passes values to the base class, but this
                // getter ignores them.
                return "pack://application:,,,/WireframeProject;component/Resources/Icons/screen.png";
            }
            set
            {
                base.IconInExplorer = value;
            }
        }

        public override Type DesignerClassType
        {
            get { return typeof(CanvasWFDesignerSmartphone); }
        }

        /// <summary>
        /// The background is white until it is set or loaded.
        /// </summary>
        private Brush background = Brushes.White;

        [PropertyCategory("Canvas")]
        [PublicProperty]
        [PropertyDecorName("Background")]
        public Brush CanvasBackground
        {
            get { return background; }
            set
            {
                background = value;
                // Only an existing designer is repainted; otherwise the field alone holds the
                // value.
                if (HasDesignerInstance())
                {
                    TypedDesigner.FullDesignerArea.Background = value;
                }
            }
        }

        protected override void GetAdditionalSerializationInfo(SerializationInfo info)
        {
            // The WPF brush is stored through Converter.ConvertToOrdinary and read back with
            // ConvertToWpf.
            info.AddItem("#Background", Converter.ConvertToOrdinary(CanvasBackground));
        }

        protected override void SetAdditionalSerializationInfo_Version_1_0(SerializationInfo info)
        {
            // Screens saved before the background could be set have no key and stay white.
            if (info.Items.ContainsKey("#Background"))
            {
                // A stored value that does not convert to a Brush leaves the background null,
                // because of the as cast.
                CanvasBackground = Converter.ConvertToWpf(info.Items["#Background"]) as Brush;
            }
        }
    }
}
