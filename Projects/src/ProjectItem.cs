using Rennorel.Runtime;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace Rennorel.Projects
{
    /// <summary>
    /// Represents a base project item
    /// </summary>
    public abstract class ProjectItem : IParentItem, INotifyPropertyChanged, IUnique
    {
        /// <summary>
        /// The ProjectItems that have been added as children
        /// </summary>
        ObservableCollection<ProjectItem> items = new ObservableCollection<ProjectItem>();
        
        /// <summary>
        /// Gets all ProjectItems that have been added as children
        /// </summary>
        public ObservableCollection<ProjectItem> Items
        {
            get
            {
                return items;
            }
        }
        Dictionary<object, object> additionalResources = new Dictionary<object, object>();
        public Dictionary<object, object> AdditionalResources
        {
            get
            {
                return additionalResources;
            }
        }

        protected ProjectItem() { }

        /// <summary>
        /// Property that must be supplied by derived types, Gets the Type of Item that is designs this ProjectItem
        /// </summary>
        public abstract Type DesignerClassType { get; }
        /// <summary>
        /// Cached after the first creation and kept for the life of the item.
        /// </summary>
        protected object designerInstance;
        /// <summary>
        /// Returns the designer instance of this project item
        /// </summary>
        public object GetDesignerInstance(bool skipVisualInteractions = false)
        {
            if (DesignerClassType != null)
            {
                // The designer type needs a constructor taking (bool, this item) in that order.
                // Later calls return the cached instance and ignore skipVisualInteractions.
                if (designerInstance == null)
                    designerInstance = Activator.CreateInstance(DesignerClassType, skipVisualInteractions, this);
                return designerInstance;
            }
            return null;
        }
        /// <summary>
        /// Lets callers check for a designer without creating one.
        /// </summary>
        public bool HasDesignerInstance()
        {
            return (designerInstance != null);
        }




        /// <summary>
        /// Every item gets a new id when it is constructed. CreateChildItem can replace it with a
        /// stored id.
        /// </summary>
        Guid guid = Guid.NewGuid();
        /// <summary>
        /// Gets or sets the Unqiue id of this project item
        /// </summary>
        public Guid UniqueId
        {
            get
            {
                return guid;
            }
            internal set
            {
                guid = value;
            }
        }
        /// <summary>
        /// Gets or sets the containing project for this item
        /// </summary>
        public Project Project { get; internal set; }
        /// <summary>
        /// Represents the parent project item if there is one
        /// </summary>
        public ProjectItem ParentProjectItem { get; internal set; }
        /// <summary>
        /// Represents if the project item is in an edit state
        /// </summary>
        bool isInEditMode = false;
        /// <summary>
        /// Gets or set a value indicating if an item is in an edit state
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                isInEditMode = value;
                OnPropertyChanged("IsInEditMode");
            }
        }

        string title;
        /// <summary>
        /// Respresents the displayed title for this item
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            // Raises no PropertyChanged. The Filename setter raises only "Filename".
            set
            {
                title = value;
            }
        }
        /// <summary>
        /// Indicates the Icon that should be displayed for this item
        /// </summary>
        string icon;
        public virtual string IconInExplorer
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }

        /// <summary>
        /// Defines if a ProjectItem can have child ProjectItems
        /// </summary>
        public virtual bool ChildrenAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// Throws InvalidOperationException unless ChildrenAllowed is true. The child inherits this
        /// item's Project but is not added to Items. Use InsertExistingItem for that.
        /// </summary>
        public T CreateChildItem<T>(string title, Guid? guid = null)
        {
            if(ChildrenAllowed == false)
                throw new InvalidOperationException("There cannot be children");
            T obj = Activator.CreateInstance<T>();
            ProjectItem item = (obj as ProjectItem);
            item.Project = this.Project;
            item.Title = title;
            item.ParentProjectItem = this;
            if (guid != null)
                item.guid = guid.Value;
            item.OnLoad();
            return obj;
        }
        /// <summary>
        /// Non-generic form for types known only at runtime, such as those returned by
        /// GetAvailableChildren.
        /// </summary>
        public object CreateChildItem(Type t, string title, Guid? guid = null)
        {
            if (ChildrenAllowed == false)
                throw new InvalidOperationException("There cannot be children");
            object obj = Activator.CreateInstance(t);
            ProjectItem item = (obj as ProjectItem);
            item.Project = this.Project;
            item.Title = title;
            item.ParentProjectItem = this;
            if (guid != null)
                item.guid = guid.Value;
            item.OnLoad();
            return obj;
        }
        public void InsertExistingItem(ProjectItem it)
        {
            // The item is detached from its old parent first, so it is never listed under two
            // parents. Its Project is reset to this item's project.
            if (it.ParentProjectItem != null)
                it.ParentProjectItem.Items.Remove(it);
            it.Project = this.Project;
            it.ParentProjectItem = this;
            Items.Add(it);
        }
        public void InsertExistingItemAt(ProjectItem it, int index)
        {
            // The index applies after removal. When moving within the same parent, later items
            // have already shifted down by one. The index must be in 0..Items.Count.
            if (it.ParentProjectItem != null)
                it.ParentProjectItem.Items.Remove(it);
            it.Project = this.Project;
            it.ParentProjectItem = this;
            Items.Insert(index, it);
        }

        /// <summary>
        /// Walks up the ancestors only. It returns false when parent is this item itself or null.
        /// </summary>
        public bool IsChildOf(ProjectItem parent)
        {
            ProjectItem current = this;
            while (current.ParentProjectItem != null)
            {
                if (current.ParentProjectItem == parent)
                    return true;
                else
                    current = current.ParentProjectItem;
            }
            return false;
        }
        /// <summary>
        /// Method is called when this ProjectItem has been loaded into memory
        /// </summary>
        public virtual void OnLoad()
        {

        }

        /// <summary>
        /// Example: ProjectFolder "Proj", folder "Docs" holding an item titled "Readme" with
        /// Extension "txt" gives "Proj\Docs\Readme.txt". On a folder the result ends with "\".
        /// </summary>
        public string GetPath()
        {
            
            ProjectItem parent = this;
            StringBuilder sb = new StringBuilder();
            // The parent chain must reach a ProjectRootItem. A detached item hits a null parent
            // and throws.
            while (!(parent is ProjectRootItem))
            {
                if (parent is FolderProjectItem)
                    sb.Insert(0, parent.Filename + "\\");
                        else
                sb.Insert(0, parent.Filename);
                parent = parent.ParentProjectItem;
            }

            sb.Insert(0, Project.ProjectFolder + "\\");
            return sb.ToString();
        }
        public virtual string Extension
        {
            get { return string.Empty; }
        }
        public string ExtensionDotted
        {
            get
            {
                // "txt" gives ".txt". An empty or null extension gives an empty string.
                if (string.IsNullOrEmpty(Extension) == false)
                    return "." + Extension;
                else
                    return string.Empty;
            }
        }
        public string Filename
        {
            get
            {
                // The getter appends the extension, and the setter takes it off again, so setting
                // "a.txt" or "a" on a "txt" item reads back "a.txt".
                return title + ExtensionDotted;
            }
            set
            {
                Title = value != null && value.EndsWith(ExtensionDotted) ? value.Substring(0, value.Length - ExtensionDotted.Length) : value;
                OnPropertyChanged("Filename");
            }
        }

        /// <summary>
        /// Gets all types that the passed in Item can have as children
        /// </summary>
        public static IEnumerable<Type> GetAvailableChildren(Type mainType, Project project, System.Reflection.Assembly childAssembly = null)
        {
            // An AllowedSubitemsAttribute on mainType wins, and its list is returned as is.
            // Otherwise, marked ProjectItem subclasses are collected from childAssembly when
            // given, or else from mainType's assembly.
            var attr = mainType.GetCustomAttributes(typeof(AllowedSubitemsAttribute), false);

            List<Type> types = new List<Type>();
            if (attr.Count() > 0)
            {
                foreach (var item in (attr.First() as AllowedSubitemsAttribute).Types)
                {
                    types.Add(item);
                }
            }
            else
            {
                if (childAssembly != null)
                {
                    foreach (Type t in childAssembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ProjectItem))))
                    {
                        var attrs = t.GetCustomAttributes(typeof(ProjectAllowedAttribute), false);
                        if (attrs.Count() == 0)
                            continue;
                        ProjectAllowedAttribute att = (ProjectAllowedAttribute)attrs.First();
                        // Only the first ProjectAllowedAttribute is read. It may name the
                        // project's type or its direct base type; deeper base types do not match.
                        if (att.Project == project.GetType() || att.Project == project.GetType().BaseType)
                            types.Add(t);
                    }
                }
                else
                {
                foreach (Type t in mainType.Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ProjectItem))))
                {
                    var attrs = t.GetCustomAttributes(typeof(ProjectAllowedAttribute), false);
                    if (attrs.Count() == 0)
                        continue;
                    ProjectAllowedAttribute att = (ProjectAllowedAttribute)attrs.First();
                    if (att.Project == project.GetType() || att.Project == project.GetType().BaseType)
                        types.Add(t);
                }
                }
            }

            return types;
        }

        /// <summary>
        /// Event that is raised when a property has been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        
    }
}
