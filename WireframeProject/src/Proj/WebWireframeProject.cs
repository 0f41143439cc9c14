/*
 * Project type for wireframes: it holds the master pages, styles and global variables next to the
 * screen tree and reports a fixed project id. OnLoaded builds the panels that edit these, groups
 * them into a Properties and a Layers side panel and registers the project menu. OnUnloading
 * clears the shared annotation store that OnLoaded reset. Loading and saving both go through
 * DhsketchFormat.
 */
using System;
using System.Collections.ObjectModel;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Projects.Wireframe.Panels;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.Proj
{
    /// <summary>
    /// The wireframe project: screens in the tree, master pages, styles and global variables
    /// beside it, saved as one .dhsketch file.
    /// </summary>
    [ProjectLoadingFormators(typeof(DhsketchFormat))]
    [ProjectSavingFormators(typeof(DhsketchFormat))]
    [ItemTitle("Wireframe Project")]
    [ItemDescription("Wireframes and clickable prototypes of web pages and smartphone screens.")]
    [ItemIcon("pack://application:,,,/WireframeProject;component/Resources/Icons/screen.png")]
    public class WebWireframeProject : Project, ISaveableDocument
    {
        /// <summary>
        /// The three collections are created once and exposed through getter-only properties, so
        /// panels bound to them keep seeing the same instances.
        /// </summary>
        ObservableCollection<MasterPageItem> masterPages = new ObservableCollection<MasterPageItem>();
        ObservableCollection<Style> styles = new ObservableCollection<Style>();
        ObservableCollection<GlobalVariable> globalVariables = new ObservableCollection<GlobalVariable>();

        public WebWireframeProject(string name, string path)
            : base(name, path)
        {
        }

        public override Guid ProjectID
        {
            // A new Guid is built on each call but always has the same value, so the id identifies
            // the project type, not a single project.
            get { return new Guid("204dc443-50b5-4881-bbf1-2b79f32ece64"); }
        }

        public bool Modified { get; set; }

        public Formator SelectedFormator { get; set; }

        public string Path { get; set; }

        public ObservableCollection<MasterPageItem> MasterPages { get { return masterPages; } }

        public ObservableCollection<Style> Styles { get { return styles; } }

        public ObservableCollection<GlobalVariable> GlobalVariables { get { return globalVariables; } }

        /// <summary>
        /// These panel properties stay null until OnLoaded runs.
        /// </summary>
        internal PropertyGridControl PropertyGrid { get; private set; }

        internal AnnotationsPanel AnnotationsPanel { get; private set; }

        internal ActionsPanel ActionsPanel { get; private set; }

        internal LayersPanel LayersPanel { get; private set; }

        internal StylingPart StylingPart { get; private set; }

        internal LayoutsPanel LayoutsPanel { get; private set; }

        /// <summary>
        /// Runs before DhsketchFormat reads a file, so an opened project gets the default
        /// annotation fields here and the loader replaces them with the saved ones. A new project
        /// counts as changed until it is first saved.
        /// </summary>
        public override void OnLoaded(bool fromXml = false)
        {
            // The store is reset before the panels are built, so the AnnotationsPanel created
            // below starts from the fresh store.
            AnnotationsDB.InitAnnotationsDB();

            PropertyGrid = new PropertyGridControl();
            AnnotationsPanel = new AnnotationsPanel(this);
            ActionsPanel = new ActionsPanel(this);
            LayersPanel = new LayersPanel();
            StylingPart = new StylingPart(this);
            LayoutsPanel = new LayoutsPanel(this);

            // Tabs appear in the order they are added: Properties first, then Style, Actions and
            // Annotations.
            SidePanel properties = new SidePanel() { Title = "Properties" };
            properties.Items.Add(new SidePanelItem("Properties", PropertyGrid));
            properties.Items.Add(new SidePanelItem("Style", StylingPart));
            properties.Items.Add(new SidePanelItem("Actions", ActionsPanel));
            properties.Items.Add(new SidePanelItem("Annotations", AnnotationsPanel));
            SidePanels.Add(properties);

            SidePanel layers = new SidePanel() { Title = "Layers" };
            layers.Items.Add(new SidePanelItem("Layers", LayersPanel));
            layers.Items.Add(new SidePanelItem("Layouts", LayoutsPanel));
            SidePanels.Add(layers);

            ProjectMenu.Register(this);

            // A project loaded from a file passes true and so starts unchanged.
            if (!fromXml)
            {
                SavingService.SetDocumentToChangedTable(this);
            }
        }

        public override void OnUnloading()
        {
            // Only the annotation store is cleared; the panels and collections stay with the
            // object.
            AnnotationsDB.Clear();
        }
    }
}
