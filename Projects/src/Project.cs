using Rennorel.Runtime;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Rennorel.Projects
{
    /// <summary>
    /// Represents base project
    /// </summary>
    public abstract class Project : IParentItem
    {
        /// <summary>
        /// Represents the name of the root item within a project
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Root project folder
        /// </summary>
        public string ProjectFolder { get; private set; }
        /// <summary>
        /// Temp path of the project
        /// </summary>
        public string TempPath { get; set; }
        /// <summary>
        /// Observable so that bound UI sees panels being added or removed. No panels are created
        /// here.
        /// </summary>
        ObservableCollection<SidePanel> sidePanels = new ObservableCollection<SidePanel>();
        public ObservableCollection<SidePanel> SidePanels
        {
            get
            {
                return sidePanels;
            }
        }
        /// <summary>
        /// Free-form per-project store keyed by any object. No keys are defined or read in this
        /// class.
        /// </summary>
        Dictionary<object, object> additionalResources = new Dictionary<object, object>();
        public Dictionary<object, object> AdditionalResources
        {
            get
            {
                return additionalResources;
            }
        }
        /// <summary>
        /// A bool that specifies whether the the Project Tree should be shown
        /// </summary>
        public virtual bool ShowProjectTree
        {
            get { return true; }
        }
        /// <summary>
        /// Initializes a project with a name and folder path
        /// </summary>
        public Project(string name, string path)
        {
            Name = name;
            ProjectFolder = path;
            // RootItem is still null while this call runs, so the root item's ParentProjectItem
            // stays null. Name must be assigned first because it becomes the root's title.
            RootItem = CreateChildItem<ProjectRootItem>(Name);
        }
        /// <summary>
        /// Gets the ProjectID specific to this type
        /// </summary>
        public abstract Guid ProjectID { get; }
        /// <summary>
        /// Represents the root project item
        /// </summary>
        public ProjectRootItem RootItem {get;protected set;}
        /// <summary>
        /// Creates a new ProjectItem
        /// </summary>
        public T CreateChildItem<T>(string title, Guid? guid = null)
        {
            // T must derive from ProjectItem and have a public parameterless constructor.
            // Otherwise the cast gives null and the next line throws. The new item is not added to
            // any Items collection.
            T obj = Activator.CreateInstance<T>();
            ProjectItem item = (obj as ProjectItem);
            item.ParentProjectItem = RootItem;
            item.Project = this;
            item.Title = title;
            // Without a guid, the item keeps the fresh id from its field initializer.
            if (guid != null)
                item.UniqueId = guid.Value;
            // OnLoad runs last, so overrides can already read Project, the parent and Title.
            item.OnLoad();
            return obj;
        }
        /// <summary>
        /// Represents the Icon of the Project
        /// </summary>
        public virtual string Icon { get; private set; }
        /// <summary>
        /// Gets all ProjectItem types in this assembly that are allowed for the type of the given project
        /// </summary>
        public static IEnumerable<Type> GetAllProjectItems(Project project)
        {
            List<Type> types = new List<Type>();

            // Only the assembly that defines Project is scanned.
            var all = from t in typeof(Project).Assembly.GetTypes()
                      where t.IsSubclassOf(typeof(ProjectItem))
                      select t;

            foreach (Type t in all)
            {
                var custom = from at in t.GetCustomAttributes(false)
                             where at is ProjectAllowedAttribute
                             select at;
                if (custom != null)
                {
                    // Only the first ProjectAllowedAttribute counts. The match is on project's exact
                    // runtime type, so project must not be null.
                    ProjectAllowedAttribute allowed = custom.FirstOrDefault() as ProjectAllowedAttribute;
                    if (allowed != null && allowed.Project == project.GetType())
                        types.Add(t);
                }
            }
            return types;
        }
        /// <summary>
        /// Event is called when the project is loaded
        /// </summary>
        public virtual void OnLoaded(bool fromXml = false)
        {

        }
        /// <summary>
        /// Method is called when project has been closed
        /// </summary>
        public virtual void OnUnloading()
        {

        }
    }
}
