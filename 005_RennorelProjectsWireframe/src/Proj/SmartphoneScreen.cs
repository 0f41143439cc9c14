using System;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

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

        public Brush CanvasBackground
        {
            get { return Brushes.White; }
        }
    }
}
