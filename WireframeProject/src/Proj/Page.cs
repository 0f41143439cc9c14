/*
 * Models a page of a web wireframe project: its canvas size and background, its optional master
 * page, and how these are saved and loaded. Each property setter stores the value and, only when a
 * designer for the page already exists, pushes it to that designer at once. The page registers
 * itself as a listener on the master page it uses and deregisters when that changes. On loading,
 * the master page's designer is created and laid out before it is attached, and the canvas values
 * are then applied through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Rennorel.Runtime.IO;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime;
using System.Windows.Controls;
using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.Panels;
using SmartFormat.Extensions;

namespace Rennorel.Projects.Wireframe.Proj
{
    [ProjectAllowed(typeof(WebWireframeProject))]
    [AllowedSubitems(typeof(Page), typeof(Folder))]
    [ItemIcon("pack://application:,,,/Projects;component/WebsitePrototype/Images/page.png")]    
    [ItemTitle("Page")]
    public class Page : WFItem
    {
        private MasterPageItem masterPage;
        /// <summary>
        /// New pages start at 960 by 1000 with a white background.
        /// </summary>
        private int canvasWidth = 960;
        private int canvasHeight = 1000;
        private Brush background = Brushes.White;
        
        public Page()
        {
            this.ObjectEvents.Add(new PageLoadedEvent());
            this.ObjectEvents.Add(new PageResizedEvent());
        }

        public override bool ChildrenAllowed
        {
            get { return true; }
        }

        public override string IconInExplorer
        {
            // The getter always returns the screen icon, so a value given to the setter is passed
            // to the base class but never read back through this property.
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
            get { return typeof(CanvasWFDesigner.CanvasWFDesignerProjectItem); }
        }

        [PublicProperty]
        [PropertyCollectionComponent("LayoutPageLoader")]
        [PropertyDecorName("Master Page")]
        [PropertyCategory("Common")]
        public MasterPageItem MasterPage
        {
            get 
            {
                return masterPage;
            }
            set 
            {
                // Clearing an already empty master page returns early and skips the redraw. Any
                // other assignment, including the same master page again, first removes this page
                // from the old master's listeners and then adds it to the new one, so this setter
                // never registers it twice.
                if (value == null)
                {
                    if (masterPage != null)
                    {
                        masterPage.RemoveListener(this);
                    }
                    else return;                    
                }
                else
                {
                    if (masterPage != null)
                    {
                        masterPage.RemoveListener(this);
                    }
                    value.AddListener(this);
                }
                

                masterPage = value;

                // Only an open designer needs its layout page redrawn; without one the new value
                // is just stored.
                if (this.HasDesignerInstance())
                {
                    (TypedDesigner as CanvasWFDesigner.CanvasWFDesignerProjectItem).RedrawLayoutPage();
                }
            }
        }

        /// <summary>
        /// Supplies the choices for the Master Page property and is named in the
        /// PropertyCollectionComponent attribute above. It reads ProjectsFactory.CurrentProject
        /// rather than this page's Project.
        /// </summary>
        static private System.Collections.IEnumerable LayoutPageLoader()
        {
            return (ProjectsFactory.CurrentProject as WebWireframeProject).MasterPages;
        }

        [PropertyCategory("Canvas")]
        [PublicProperty]
        [PropertyDecorName("Width")]
        public int CanvasWidth
        {
            get { return canvasWidth; }
            set
            {
                canvasWidth = value;
                // Without a designer the width is only stored, and the same holds for height and
                // background below.
                if (HasDesignerInstance())
                {
                    TypedDesigner.FullDesignerArea.Width = value;
                }
            }
        }

        [PropertyDecorName("Height")]
        [PublicProperty]
        [PropertyCategory("Canvas")]
        public int CanvasHeight
        {
            get { return canvasHeight; }
            set
            {
                canvasHeight = value;
                if (HasDesignerInstance())
                {
                    TypedDesigner.FullDesignerArea.Height = value;
                }
            }
        }

        [PropertyCategory("Canvas")]
        [PublicProperty]
        [PropertyDecorName("Background")]
        public Brush CanvasBackground
        {
            get { return background; }
            set
            {
                background = value;
                if (HasDesignerInstance())
                {
                    TypedDesigner.FullDesignerArea.Background = value;
                }
            }
        }

        internal void UnsetLayoutPageSafe()
        {
            // Going through the property rather than the field removes this page from the master
            // page's listeners and redraws the layout page if a designer is open.
            this.MasterPage = null;
        }

        protected override void GetAdditionalSerializationInfo(SerializationInfo info)
        {
            // The master page is saved by its UniqueId, and only when one is set; width, height
            // and background are always written.
            if (MasterPage != null)
            {
                info.AddItem("#LayoutPage", MasterPage.UniqueId);
            }

            info.AddItem("#Width", CanvasWidth);
            info.AddItem("#Height", CanvasHeight);
            info.AddItem("#Background", Converter.ConvertToOrdinary(CanvasBackground));
        }

        protected override void SetAdditionalSerializationInfo_Version_1_0(SerializationInfo info)
        {
            if (info.Items.ContainsKey("#LayoutPage"))
            {
                Guid masterPageGuid = (Guid)info.Items["#LayoutPage"];
                // First throws InvalidOperationException when no master page in the project has
                // the saved id, so the page cannot load if its master page is gone.
                MasterPageItem masterPage = (Project as WebWireframeProject).MasterPages.Where(i => i.UniqueId == masterPageGuid).First();

                Rennorel.Projects.Wireframe.CanvasWFDesigner.CanvasWFDesigner designer = masterPage.GetDesignerInstance(true) as Rennorel.Projects.Wireframe.CanvasWFDesigner.CanvasWFDesigner;
                // Forces a full measure, arrange and layout update of the master page's designer
                // at 500 by 505. This makes sure it has been laid out before MasterPage is
                // assigned below, since that assignment may redraw this page's layout page.
                Size designerSize = new Size(500, 505);

                designer.BeginInit();
                designer.Width = designerSize.Width;
                designer.Height = designerSize.Height;
                designer.EndInit();
                designer.Measure(designerSize);
                designer.Arrange(new Rect(designerSize));
                designer.UpdateLayout();
                MasterPage = masterPage;
            }
            // The saved background is turned back into a WPF Brush, and width and height are cast
            // directly to int.
            CanvasBackground = Converter.ConvertToWpf(info.Items["#Background"]) as Brush;
            CanvasWidth = (int)info.Items["#Width"];
            CanvasHeight = (int)info.Items["#Height"];
        }

        
    }
}
