#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Rennorel.Runtime.IO;

using Rennorel.Settings;
using Rennorel.Runtime;

#endregion

namespace Rennorel.Projects
{
    /// <summary>
    /// Represents the class which helps with the projects organisation
    /// </summary>
    public static class ProjectsFactory
    {
        #region Private Variables

        private static List<Guid> availableProjects = new List<Guid>();
        private static bool wasInitialized = false;

        private static List<Project> projects = new List<Project>();
        private static ObservableCollection<ProjectItem> treeViewDataContext = new ObservableCollection<ProjectItem>();
                
        #endregion

        #region Init

        /// <summary>
        /// Initializes the factory. Use it to inform it about available projects.
        /// This method must be called before any other call to this class.
        /// </summary>
        public static void Init(List<Guid> availableProjects)
        {
            if (wasInitialized)
                throw new InvalidOperationException("The class was already initialized.");

            // Set before loading, so a second Init throws even when the first one failed during
            // the DLL scan.
            wasInitialized = true;

            // The caller's list is kept as it is, not copied; later changes to it change which
            // project IDs CreateProject accepts.
            ProjectsFactory.availableProjects = availableProjects;

            ReLoadProjectsDlls();
            // Must run after ReLoadProjectsDlls, because it reads formator attributes only from
            // the types already in ProjectsTypes.
            LoadFormatorsAttributes();
        }

        #endregion

        #region CurrentProject

        /// <summary>
        /// Gets value indicating whether any project is currently opened.
        /// </summary>
        public static bool IsAnyProjectOpened
        {
            get { return projects.Count > 0; }
        }

        /// <summary>
        /// Gets the current project.
        /// </summary>
        public static Project CurrentProject
        {
            // The first opened project counts as current; this throws when no project is open, so
            // check IsAnyProjectOpened first.
            get { return projects.First(); }
        }

        #endregion

        #region CreateProject

        public static Project CreateProject(string name, string path, Type pType, bool fromXml = false)
        {
            // The type needs a constructor taking (name, path); a type that is not a Project gives
            // null here and fails on the next line.
            var project = Activator.CreateInstance(pType, name, path) as Project;

            // The ID check runs only after the instance is built, so a rejected type's constructor
            // has still run.
            if (!availableProjects.Contains(project.ProjectID))
            {
                throw new InvalidOperationException("DLL switch!");
            }

            // The project is added and shown in the tree before OnLoaded and the event, so
            // handlers already see it in the list and in IsAnyProjectOpened.
            projects.Add(project);
            ReloadDataContext();

            project.OnLoaded(fromXml);

            OnProjectOpened(project);

            return project;
        }

        #endregion

        #region TreeViewDataContext
        /// <summary>
        /// Gets the data context for root project items.
        /// </summary>
        public static ObservableCollection<ProjectItem> TreeViewDataContext
        {
            get
            {
                // Every read rebuilds the collection from the open projects, so a bound view
                // refreshes through Clear and Add notifications.
                ReloadDataContext();

                return treeViewDataContext;
            }
        }

        /// <summary>
        /// Reloads the data context.
        /// </summary>
        internal static void ReloadDataContext()
        {
            treeViewDataContext.Clear();

            foreach (var item in projects)
            {
                treeViewDataContext.Add(item.RootItem);
            }
        }

        #endregion

        #region ClearProjects

        /// <summary>
        /// Clears the projects and calls <see cref="OnClosingProjects"/> event.
        /// </summary>
        public static void ClearProjects()
        {
            // Every project is unloaded before the list is emptied, so OnUnloading can still reach
            // the other open projects.
            foreach (Project project in projects)
            {
                project.OnUnloading();
            }

            projects.Clear();

            AppMenuService.ClearProjectMenus();

            // Handlers run while the list is already empty, and only then is the tree view
            // emptied.
            OnClosingProjects();
            ReloadDataContext();
        }

        #endregion

        #region ClosingProjects Event

        /// <summary>
        /// Represents a <see cref="ProjectsFactory.ClosingProjects"/> handler.
        /// </summary>
        public delegate void ClosingProjectsEventHandler();

        /// <summary>
        /// Occurs when closing projects.
        /// </summary>
        public static event ClosingProjectsEventHandler ClosingProjects;

        /// <summary>
        /// Raises the <see cref="ProjectsFactory.ClosingProjects"/> event.
        /// </summary>
        private static void OnClosingProjects()
        {
            if (ClosingProjects != null)
                ClosingProjects();
        }
        #endregion

        #region ProjectOpened

        /// <summary>
        /// Represents <see cref="ProjectsFactory.ProjectOpened"/> event.
        /// </summary>
        public delegate void ProjectOpenedEventHandler(Project project);

        /// <summary>
        /// Occurs when new <see cref="Project"/> was opened.
        /// </summary>
        public static event ProjectOpenedEventHandler ProjectOpened;

        /// <summary>
        /// Raises the <see cref="ProjectsFactory.ProjectOpened"/> event.
        /// </summary>
        private static void OnProjectOpened(Project project)
        {
            if (ProjectOpened != null)
                ProjectOpened(project);
        }
        #endregion

        #region DLL Load

        /// <summary>
        /// Returns collection of all loaded <see cref="Project"/> types.
        /// </summary>
        public static ObservableCollection<Type> ProjectsTypes
        {
            get { return projectsTypes; }
        }

        private static ObservableCollection<Type> projectsTypes = new ObservableCollection<Type>();

        /// <summary>
        /// Loads project DLLs from the application folder and adds their project types.
        /// </summary>
        public static void ReLoadProjectsDlls()
        {
            //Load new types
            DirectoryInfo dir = new DirectoryInfo(PathHelper.APP_PATH);

            // Types already listed are skipped, so a second call adds only new ones.
            foreach (var file in dir.GetFiles("*.dll"))
            {
                var assembly = Assembly.LoadFile(file.FullName);

                // Every public or private subclass of Project in each assembly is taken, abstract
                // ones included; GetTypes throws if any type in the assembly cannot be loaded,
                // which stops the whole scan.
                foreach (Type prType in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Project)) && !projectsTypes.Contains(t)))
                {
                    projectsTypes.Add(prType);

                    TypeMetadata.RegisterMetadata(prType, new SaveableDocumentMetadataItem());
                }
            }
        }
        #endregion

        #region IO

        private static void LoadFormatorsAttributes()
        {
            foreach (Type type in ProjectsTypes)
            {
                //Get attributes for each project type
                object[] customAttributes = type.GetCustomAttributes(false);

                foreach (object attribute in customAttributes)
                {
                    if (attribute is ProjectLoadingFormatorsAttribute)
                    {
                        var att = attribute as ProjectLoadingFormatorsAttribute;
                        // Types that do not derive from Formator are built and then dropped; each
                        // still needs a parameterless constructor.
                        var formators = new List<Formator>();

                        foreach (var loaderType in att.Loaders)
                        {
                            var loaderInstance = Activator.CreateInstance(loaderType);

                            if (loaderInstance is Formator)
                            {
                                formators.Add(loaderInstance as Formator);
                            }
                        }

                        // Formators are attached only if ReLoadProjectsDlls registered metadata
                        // for this type; otherwise they are ignored without an error.
                        var metadataItem = TypeMetadata.GetMetadata(type, typeof(SaveableDocumentMetadataItem)) as SaveableDocumentMetadataItem;

                        if (metadataItem != null)
                            metadataItem.LoadFormators.AddRange(formators.ToArray());
                    }
                    else if (attribute is ProjectSavingFormatorsAttribute)
                    {
                        var att = attribute as ProjectSavingFormatorsAttribute;
                        var formators = new List<Formator>();

                        foreach (var formatorType in att.Formators)
                        {
                            var formatorInstance = Activator.CreateInstance(formatorType);

                            if (formatorInstance is Formator)
                            {
                                formators.Add(formatorInstance as Formator);
                            }
                        }

                        var metadataItem = TypeMetadata.GetMetadata(type, typeof(SaveableDocumentMetadataItem)) as SaveableDocumentMetadataItem;

                        if (metadataItem != null)
                            metadataItem.SaveFormators.AddRange(formators.ToArray());
                    }
                }
            }
        }
        #endregion
    }
}
