/*
 * Saves and loads wireframe projects as a zip package. Saving fills a fresh temp folder with an
 * XML manifest named after the target file, per-item files in three subfolders, a resources file
 * and an annotations file, then zips that folder into the target path and deletes the folder.
 * Loading extracts the package to another temp folder and checks the manifest version. It then
 * rebuilds the project in this order: resources, layouts, the screen tree, styles, open tabs and
 * finally actions. Serialization info is held in two dictionaries until every item exists, so that
 * cross-item style and action references can be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime.IO;
using System.IO;
using System.Threading;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using System.Windows.Controls;
using Rennorel.Projects.Designers;
using Rennorel.Runtime;
using Rennorel.Runtime.Documents;

namespace Rennorel.Projects.Wireframe.Proj.SaveFormators
{        
    /// <summary>
    /// Both save and load work in a new GUID-named folder under the local application data temp
    /// area, and that folder is deleted in a finally block.
    /// </summary>
    public class DhsketchFormat : Formator
    {
        // File structure version
        public const string PROJECT_VERSION_1_0 = "1.0"; //default
        public const string PROJECT_VERSION_2_0 = "2.0"; // SelectedScreens
        /// <summary>
        /// Every save writes this version, and the loader accepts all three.
        /// </summary>
        public const string PROJECT_VERSION_3_0 = "3.0"; // Annotations (saved to file, not to project file)

        // Folder names in zip file (project file)
        public const string SCREENS_FOLDER = "items";
        /// <summary>
        /// These folder names are handed to each item's SaveToHdd and LoadFromHddVersion_1_0 calls,
        /// so renaming one makes packages that were already written unreadable.
        /// </summary>
        public const string LAYOUTS_FOLDER = "layouts";
        public const string STYLES_FOLDER = "styles";

        // Filenames in zip file (project file)
        public const string ANNOTATIONS_FILE = "annots.db";
        /// <summary>
        /// Both files sit at the package root beside the manifest, and the loader finds them
        /// through the manifest's directory.
        /// </summary>
        public const string PROJECT_RESOURCES_FILE = "project.res";
                

        public override string Extension
        {
            get { return "dhsketch"; }
        }

        /// <summary>
        /// Only a WebWireframeProject is accepted; any other document throws. An empty path means a
        /// resave to document.Path, which leaves the recent list untouched. A non-empty path writes
        /// there, then adds the path to recent documents and persists the list.
        /// </summary>
        protected override void SaveOverride(ISaveableDocument document, string path)
        {
            if (document is WebWireframeProject)
            {
                if (path != String.Empty)
                {
                    SaveNew(document, path);
                    RecentDocumentsService.AddNew(new RecentDocumentItem() { FullPath = path, Name = (document as WebWireframeProject).Name, FormatorType = typeof(DhsketchFormat).ToString() });
                    RecentDocumentsService.SaveList();
                }
                else
                {
                    Resave(document);
                }
            }
            else
            {
                throw new InvalidOperationException("Saving error");
            }
        }

        // Save from hdd to hdd path (already exists), only overwrite file
        private void Resave(ISaveableDocument document)
        {
            SaveNew(document, document.Path);
        }

        // Save not from hdd to path. This is new action of making new file. All items has to be saved to path.
        private void SaveNew(ISaveableDocument document, String path)
        {
            if (document is WebWireframeProject)
            {
                WebWireframeProject project = document as WebWireframeProject;

                // Temp directory to zip it after that
                string temppath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rennorel", "temp", Guid.NewGuid().ToString());
                // A new GUID per save keeps two saves from sharing temp files.
                Directory.CreateDirectory(temppath);

                try
                {
                    using (Stream file = File.Open(Path.Combine(temppath, Path.GetFileName(path)), FileMode.Create))
                    {                       
                        // The subfolders must exist before any item writes into them, because the
                        // SaveToHdd calls below receive only the temp path and a folder name.
                        Directory.CreateDirectory(Path.Combine(temppath, SCREENS_FOLDER));
                        Directory.CreateDirectory(Path.Combine(temppath, LAYOUTS_FOLDER));
                        Directory.CreateDirectory(Path.Combine(temppath, STYLES_FOLDER));
                                        
                        XDocument doc = new XDocument();
                        XElement projectRoot = new XElement("Project");
                        doc.Add(projectRoot);
                        // The version is always written as 3.0, so resaving a package loaded as
                        // 1.0 or 2.0 stores it as 3.0.
                        projectRoot.Add(new XAttribute("Version", PROJECT_VERSION_3_0));
                        projectRoot.Add(new XAttribute("Name", project.Name));
                    
                        // Screens
                        XElement screens = new XElement("Screens");
                    
                        // The walk starts at RootItem's children; the root itself gets no element.
                        SaveProjectItemsRecur(project.RootItem, temppath, screens);

                        projectRoot.Add(screens);

                        // Masterpages
                        XElement layouts = new XElement("Layouts");

                        SaveLayoutsList(layouts, project, temppath);

                        projectRoot.Add(layouts);

                        #region styles

                        XElement styles = new XElement("Styles");

                        SaveStyleList(styles, project, temppath);

                        projectRoot.Add(styles);

                        #endregion

                        // Open tabs
                        XElement openContent = new XElement("OpenContent");

                        // Tabs come from TabsService rather than from the project, so every open
                        // tab in the application is recorded.
                        SaveOpenContent(openContent, project, temppath);

                        projectRoot.Add(openContent);

                        // End of project items
                        doc.Save(file);
                    }

                    // Save resources
                    using (Stream resFile = File.Open(Path.Combine(temppath, PROJECT_RESOURCES_FILE), FileMode.Create))
                    {
                        SerializationInfo projectResourcesSBase = new SerializationInfo();

                        // Save additional resources
                        Dictionary<object, object> addResources = new Dictionary<object, object>();
                        foreach (KeyValuePair<object, object> addRes in project.AdditionalResources)
                        {
                            // Keys and values go through ConvertToOrdinary here and back through
                            // ConvertToWpf on load. If two keys convert to equal values, Add
                            // throws and the save aborts before the target file is opened.
                            addResources.Add(addRes.Key.ConvertToOrdinary(),
                                addRes.Value.ConvertToOrdinary());
                        }
                        projectResourcesSBase.AddItem("AdditionalResources", addResources);

                        // Save global variables
                        List<SerializationInfo> GVs = new List<SerializationInfo>();
                        foreach (GlobalVariable gv in project.GlobalVariables)
                        {
                            SerializationInfo serGV = new SerializationInfo();
                            // Each variable fills its own SerializationInfo, and the loader reads
                            // it back with SetObjectInfo_Version_1_0, so the two methods must
                            // agree on the keys.
                            gv.GetObjectInfo(serGV);
                            GVs.Add(serGV);
                        }
                        projectResourcesSBase.AddItem("GlobalVariables", GVs);

                        // Save to stream
                        SerializationInfo.Serialize(projectResourcesSBase, resFile);
                    }

                    // Save annotations
                    using (Stream annotsFile = File.Open(Path.Combine(temppath, ANNOTATIONS_FILE), FileMode.Create))
                    {
                        // Annotations are written from AnnotationsDB, not from the project object.
                        AnnotationsDB.SaveToHdd(annotsFile);
                    }                

                    // Make zip file from temp directory
                    FastZip f = new FastZip();
                    using (Stream file = File.Open(path, FileMode.Create))
                    {
                        // The streams above are closed before zipping, so every file is complete
                        // on disk. With recurse set to true and null filters, the whole temp
                        // folder is packed with entry names relative to it, which puts the
                        // manifest at the package root.
                        f.CreateZip(file, temppath, true, null, null);
                    }
                }
                finally
                {
                    // The temp folder is removed whether or not the save got through.
                    Directory.Delete(temppath, true);
                }
            }
        }

        private void SaveProjectAdditionalResources(WebWireframeProject project)
        {

        }

        /// <summary>
        /// The project and tempPath parameters are not used. Each open tab yields a Tab element, or
        /// an Empty element when the tab is not a CloseableTabItem.
        /// </summary>
        private void SaveOpenContent(XElement openContent, WebWireframeProject project, string tempPath)
        {
            IEnumerable<TabItem> openTabs = TabsService.OpenItems;
            if (openTabs.Any())
            {                
                foreach (TabItem tabItem in openTabs)
                {
                    openContent.Add(CreateOpenTabElement(tabItem as CloseableTabItem));
                }
            }
        }

        /// <summary>
        /// The tab's Tag becomes the ID. A tab without a designer gets no Owner attribute, and the
        /// loader skips such tabs. IsSelected is written only as true and is otherwise absent.
        /// </summary>
        private XElement CreateOpenTabElement(CloseableTabItem item)
        {
            if (item == null) return new XElement("Empty");

            XElement element = new XElement("Tab");
            element.Add(new XAttribute("ID", item.Tag));

            IEnumerable<Designer> designers = TabsService.GetOpenContentsOf<Designer>(item);
            if (designers.Any())
            {
                // When a tab holds several designers, only the first one's owning item is
                // recorded.
                element.Add(new XAttribute("Owner", designers.First().OwnerProjectItem.UniqueId));
            }

            if (TabsService.SelectedTab.Tag == item.Tag)
            {
                element.Add(new XAttribute("IsSelected", true));
            }

            return element;
        }

        /// <summary>
        /// The manifest keeps only each style's ID and Name, and the content goes to the styles
        /// folder. LoadStylesVersion_1_0 rebuilds each style from that same ID and name.
        /// </summary>
        private void SaveStyleList(XElement stylesList, WebWireframeProject project, string tempPath)
        {
            foreach (Style s in project.Styles)
            {
                stylesList.Add(CreateStyleElement(s));
                
                s.SaveToHdd(tempPath, STYLES_FOLDER);                
            }
        }

        private XElement CreateStyleElement(Style item)
        {
            XElement element = new XElement("Style");
            element.Add(new XAttribute("ID", item.UniqueId));
            element.Add(new XAttribute("Name", item.Name));  
            return element;
        }

        /// <summary>
        /// Layouts reuse the screens' Item element but are stored flat. Their Type attribute is
        /// written as "Layout", yet the loader ignores it and always creates MasterPageItem.
        /// </summary>
        private void SaveLayoutsList(XElement layoutsList, WebWireframeProject project, string tempPath)
        {
            foreach (MasterPageItem masterP in project.MasterPages)
            {
                layoutsList.Add(CreateItemElement(masterP));

                masterP.SaveToHdd(tempPath, LAYOUTS_FOLDER);
            }
        }

        /// <summary>
        /// The walk is depth-first, and each child element is nested inside its parent's element;
        /// for instance, a screen with two child screens yields one Item holding two Items.
        /// Children that are not WFItem are skipped together with their whole subtree.
        /// </summary>
        private void SaveProjectItemsRecur(ProjectItem parent, string tempPath, XElement parentElement)
        {
            foreach (ProjectItem pi in parent.Items)
            {
                if (pi is WFItem)
                {
                    WFItem wfItem = pi as WFItem;
                    XElement element = CreateItemElement(wfItem);
                    parentElement.Add(element);                    

                    wfItem.SaveToHdd(tempPath, SCREENS_FOLDER);

                    SaveProjectItemsRecur(wfItem, tempPath, element);
                }
            }
        }

        /// <summary>
        /// The Name attribute stores Filename, and the loader passes it back as the name argument
        /// of CreateChildItem.
        /// </summary>
        private XElement CreateItemElement(WFItem item)
        {
            XElement element = new XElement("Item");
            element.Add(new XAttribute("ID", item.UniqueId));
            element.Add(new XAttribute("Name", item.Filename));
            element.Add(new XAttribute("Type", ProjectItemTypeToString(item.GetType())));
            return element;
        }

        /// <summary>
        /// Types are matched exactly, so a subclass of Page is rejected and the save aborts with
        /// NotSupportedException. These strings must stay in step with StringToProjectItemType.
        /// </summary>
        private string ProjectItemTypeToString(Type type)
        {
            if (type == typeof (Page))
            {
                return "Page";
            }
            else if (type == typeof (SmartphoneScreen))
            {
                return "Smartphone";
            }
            else if (type == typeof(MasterPageItem))
            {
                return "Layout";
            }
            else if (type == typeof(Folder))
            {
                return "Folder";
            }
            else if (type == typeof(ChangelogPage))
            {
                return "Changelog";
            }
            else
            {
                throw new NotSupportedException("Project Item is not supported in saving.");
            }
        }

        /// <summary>
        /// An unknown string throws, and the general catch in LoadOverride turns that into the
        /// broken-file message.
        /// </summary>
        private Type StringToProjectItemType(string type)
        {
            if (type == "Page")
            {
                return typeof(Page);
            }
            else if (type == "Smartphone")
            {
                return typeof(SmartphoneScreen);
            }
            else if (type == "Layout")
            {
                return typeof(MasterPageItem);
            }
            else if (type == "Folder")
            {
                return typeof(Folder);
            }
            else if (type == "Changelog")
            {
                return typeof(ChangelogPage);
            }
            else
            {
                throw new NotSupportedException("Project Item is not supported in loading.");
            }
        }

        /// <summary>
        /// A RethrowableException propagates to the caller. Any other exception ends in a message
        /// box, and the method returns normally.
        /// </summary>
        protected override void LoadOverride(string path)
        {
            string tempProjFilePath = String.Empty;
            try
            {
                // Unzip file
                FastZip fastZip = new FastZip();
                // This uses the same temp area as saving, with its own GUID.
                string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rennorel", "temp", Guid.NewGuid().ToString());
                string filename = Path.GetFileName(path);
                // Set before extracting, so the cleanup below finds a partly extracted folder.
                tempProjFilePath = Path.Combine(tempFolder, filename);
                fastZip.ExtractZip(path, tempFolder, null);

                WebWireframeProject project = null;
                
                // If the package has no entry named like the file being opened, for example after
                // the package was renamed, File.Open throws FileNotFoundException and the "Not
                // found!" message is shown.
                using (Stream stream = File.Open(tempProjFilePath, FileMode.Open))
                {
                    // With DTD processing prohibited and no resolver, the manifest cannot pull in
                    // external entities.
                    XDocument xmlProject = XDocument.Load(XmlReader.Create(stream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));

                    // Project file structure version
                    String version = (String)xmlProject.Root.Attribute("Version");
                    // A missing Version attribute falls through to the general catch and shows the
                    // broken-file message.
                    if (version == null)
                    {
                        throw new Exception();
                    }

                    switch (version)
                    {
                        case PROJECT_VERSION_1_0:
                        case PROJECT_VERSION_2_0:
                        case PROJECT_VERSION_3_0:
                            // All three structure versions share one loader; the annotations file
                            // came with 3.0, so it is read only where the package has it.
                            project = LoadVersion_1_0(path, tempProjFilePath, xmlProject);
                            break;
                        // For an unknown version, only a message is shown; project stays null and
                        // no exception is raised.
                        default:
                            MessagingService.ShowInfoMessage("This file version is not supported. Get the last Rennorel SketchIt version at http://www.rennorel.example", System.Windows.MessageBoxButton.OK);
                            break;
                    }
                }

                // Add to recent documetns
                var recFile = RecentDocumentsService.RecentDocs.Where(i => i.FullPath == path);
                if (recFile.Any()) RecentDocumentsService.AddNew(recFile.First());
                else if (project != null) RecentDocumentsService.AddNew(new RecentDocumentItem() { FullPath = path, Name = project.Name, FormatorType = typeof(DhsketchFormat).ToString() });
                RecentDocumentsService.SaveList();
            }
            catch (FileNotFoundException e)
            {
                MessagingService.ShowErrorMessage("Not found! " + e.FileName + " - " + e.Message, System.Windows.MessageBoxButton.OK);
            }
            catch (RethrowableException ex)
            {
                throw ex;
            }
            catch (Exception e)
            {
                MessagingService.ShowErrorMessage("This file format is not supported or the file is broken.", System.Windows.MessageBoxButton.OK);
            }
            finally
            {
                // The directory of the manifest path is the extraction folder. If the first delete
                // fails, the thread yields with Thread.Sleep(0) and tries once more, and a second
                // failure is swallowed so cleanup never changes the outcome of the load. An empty
                // tempProjFilePath also ends up in that silent path.
                try
                {
                    // Removes the extracted folder, also after a failed extraction.
                    Directory.Delete(Path.GetDirectoryName(tempProjFilePath), true);
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(0);
                        Directory.Delete(Path.GetDirectoryName(tempProjFilePath), true);
                    }
                    catch { }
                }                
            }
        }

        /// <summary>
        /// The string follows the file dialog filter format of a description and a pattern
        /// separated by a bar.
        /// </summary>
        public override string FilterString
        {
            get { return "Rennorel SketchIt Project|*.dhsketch"; }
        }

        #region Version 1_0

        /// <summary>
        /// tempPath is the manifest file path, and its directory is the extraction root. The order
        /// of steps matters: layouts and screens fill the two dictionaries, styles are then
        /// attached to entries of those dictionaries, tabs need their owners to exist, and actions
        /// come last so they can refer to any loaded item.
        /// </summary>
        private WebWireframeProject LoadVersion_1_0(string path, string tempPath, XDocument xmlProject)
        {
            // New project
            string name = (String)xmlProject.Root.Attribute("Name");
            // The formator and path are attached to the new project, and TempPath keeps the
            // manifest path.
            WebWireframeProject project = (WebWireframeProject)ProjectsFactory.CreateProject(name, path, typeof(WebWireframeProject), true);
            project.SelectedFormator = this;
            project.Path = path;
            project.TempPath = tempPath;

            // Load module - annotations; older packages keep the project's default fields
            string annotsPath = Path.Combine(Path.GetDirectoryName(tempPath), ANNOTATIONS_FILE);
            if (File.Exists(annotsPath))
            {
                using (Stream stream = File.Open(annotsPath, FileMode.Open))
                {
                    AnnotationsDB.LoadFromHddVersion_1_0(stream);
                }
            }

            // Load resources
            using (Stream stream = File.Open(Path.Combine(Path.GetDirectoryName(tempPath), PROJECT_RESOURCES_FILE), FileMode.Open))
            {
                SerializationInfo projectResourcesSBase = SerializationInfo.Deserialize(stream);

                // Each value is type-checked before use, so an entry of the wrong type is skipped
                // rather than throwing.
                projectResourcesSBase.Items.UseByKeySafe("AdditionalResources", (object val) =>
                    {
                        if (val is Dictionary<object, object>)
                        {
                            foreach (KeyValuePair<object, object> addRes in val as Dictionary<object, object>)
                            {
                                project.AdditionalResources.Add(addRes.Key.ConvertToWpf(), addRes.Value.ConvertToWpf());
                            }
                        }
                    });

                projectResourcesSBase.Items.UseByKeySafe("GlobalVariables", (object val) =>
                 {
                     if (val is List<SerializationInfo>)
                     {
                         foreach (SerializationInfo ser in val as List<SerializationInfo>)
                         {
                             // The variable is created with a placeholder name and empty value,
                             // then filled from its serialization info.
                             GlobalVariable gv = new GlobalVariable("LoadedVariable", string.Empty);
                             gv.SetObjectInfo_Version_1_0(ser);
                             project.GlobalVariables.Add(gv);
                         }
                     }
                 });
            }
                       
            // Each loaded sketch item, and separately each screen, is mapped to its serialization
            // info. These maps are kept until all objects exist, so "#Style" and action references
            // resolve no matter which layout or screen holds the target. A duplicate key makes Add
            // throw.
            Dictionary<SketchItemBase, SerializationInfo> postLoadingItems = new Dictionary<SketchItemBase, SerializationInfo>();
            Dictionary<WFItem, SerializationInfo> postLoadingScreens = new Dictionary<WFItem, SerializationInfo>();

            XElement layouts = xmlProject.Root.Element("Layouts");
            LoadLayoutsVersion_1_0(layouts, project, postLoadingItems, postLoadingScreens);

            XElement screens = xmlProject.Root.Element("Screens");
            LoadScreenItemsRecurVersion_1_0(screens, project, project.RootItem, postLoadingItems, postLoadingScreens);

            #region styles

            XElement styles = xmlProject.Root.Element("Styles");
            LoadStylesVersion_1_0(styles, project, postLoadingItems, postLoadingScreens);

            #endregion

            XElement loadOpenContent = xmlProject.Root.Element("OpenContent");
            LoadOpenContentVersion_1_0(loadOpenContent, project);

            LoadItemsActionsVersion_1_0(postLoadingItems, postLoadingScreens, project);

            // Finish loading

            postLoadingItems.Clear();
            postLoadingScreens.Clear();

            return project;
        }

        /// <summary>
        /// Tabs are reopened only after the whole tree and the master pages are loaded, because
        /// owners are looked up among them.
        /// </summary>
        private void LoadOpenContentVersion_1_0(XElement openContent, WebWireframeProject project)
        {
            Guid selectedTabId = Guid.Empty;

            foreach (XElement item in openContent.Elements("Tab"))
            {
                // A Tab without an Owner (no designer, like the welcome tab) is not reopened,
                // nor is one whose owner is neither in the tree nor a master page.
                if (item.Attribute("Owner") == null) continue;
                // A malformed ID makes Guid.Parse throw, which aborts the load through the general
                // catch.
                Guid id = Guid.Parse((String)item.Attribute("ID"));
                bool? isSelected = (bool?)item.Attribute("IsSelected");
                Guid owner = Guid.Parse((String)item.Attribute("Owner")); // Find open designer

                // The owner is searched first in the screen tree, then among master pages. A tab
                // whose owner appears in neither is not reopened, but it can still be recorded as
                // the selected tab.
                ProjectItem pit = project.RootItem.FindProjectItemInTreeByUid(owner) ?? project.MasterPages.FirstOrDefault(m => m.UniqueId == owner);
                if (pit != null)
                {
                    // The lifted comparison is true only when IsSelected is present and false.
                    // Because the saver writes only true, every saved tab passes false here.
                    TabsService.AddTab(id, pit.Filename, pit.GetDesignerInstance(false == isSelected) as Designer);
                }

                if (isSelected == true)
                {
                    selectedTabId = id;
                }
            }

            // Make sure that the main tab "starts" first
            if (selectedTabId != Guid.Empty)
            {
                // When several tabs carry IsSelected, the last one wins. It is shown only after
                // all tabs have been added.
                TabsService.ShowTab(selectedTabId);
            }
        }

        /// <summary>
        /// The styles are created first. Then every item or screen whose info holds "#Style" gets
        /// the style with that Guid, and if no style matches, First throws and the load ends with
        /// the broken-file message.
        /// </summary>
        private void LoadStylesVersion_1_0(XElement items, WebWireframeProject project, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems, Dictionary<WFItem, SerializationInfo> postLoadingScreens)
        {
            foreach (XElement item in items.Elements("Style"))
            {
                String name = (String)item.Attribute("Name");
                Guid id = Guid.Parse((String)item.Attribute("ID"));

                Style style = new Style();
                style.LoadFromHddVersion_1_0(project.TempPath, STYLES_FOLDER, id, name);

                project.Styles.Add(style);
            }

            foreach (KeyValuePair<SketchItemBase, SerializationInfo> postItem in postLoadingItems)
            {
                if (postItem.Value.Items.ContainsKey("#Style"))
                {
                    postItem.Key.ObjectStyle = project.Styles.Where(i => i.UniqueId == (Guid)postItem.Value.Items["#Style"]).First();
                }
            }

            foreach (KeyValuePair<WFItem, SerializationInfo> postScreen in postLoadingScreens)
            {
                if (postScreen.Value.Items.ContainsKey("#Style"))
                {
                    postScreen.Key.ObjectStyle = project.Styles.Where(i => i.UniqueId == (Guid)postScreen.Value.Items["#Style"]).First();
                }
            }
        }

        /// <summary>
        /// Each Item element becomes a MasterPageItem created through the project, and it is added
        /// to MasterPages rather than to the screen tree.
        /// </summary>
        private void LoadLayoutsVersion_1_0(XElement items, WebWireframeProject project, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems, Dictionary<WFItem, SerializationInfo> postLoadingScreens)
        {
            foreach (XElement item in items.Elements("Item"))
            {
                String name = (String)item.Attribute("Name");
                Guid id = Guid.Parse((String)item.Attribute("ID"));

                MasterPageItem masterPI = project.CreateChildItem<MasterPageItem>(name, id);
                project.MasterPages.Add(masterPI);

                // The load call adds screen entries to postLoadingScreens itself and returns the
                // sketch items, which are merged into postLoadingItems here.
                var loadedItems = masterPI.LoadFromHddVersion_1_0(project.TempPath, LAYOUTS_FOLDER, postLoadingScreens);

                foreach (KeyValuePair<SketchItemBase, SerializationInfo> pair in loadedItems)
                {
                    postLoadingItems.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// This mirrors SaveProjectItemsRecur: the Item elements nested inside an element become
        /// the children of the item created for it.
        /// </summary>
        private void LoadScreenItemsRecurVersion_1_0(XElement items, WebWireframeProject project, ProjectItem parentItem, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems, Dictionary<WFItem, SerializationInfo> postLoadingScreens)
        {
            foreach (XElement item in items.Elements("Item"))
            {
                String name = (String)item.Attribute("Name");
                Guid id = Guid.Parse((String)item.Attribute("ID"));
                Type type = StringToProjectItemType((String)item.Attribute("Type"));
                ProjectItem pi = parentItem.CreateChildItem(type, name, id) as ProjectItem;
                // Each item is attached to its parent before its content and children load, so
                // sibling order follows the manifest.
                parentItem.Items.Add(pi);

                var loadedItems = (pi as WFItem).LoadFromHddVersion_1_0(project.TempPath, SCREENS_FOLDER, postLoadingScreens);

                foreach (KeyValuePair<SketchItemBase, SerializationInfo> pair in loadedItems)
                {
                    postLoadingItems.Add(pair.Key, pair.Value);
                }

                LoadScreenItemsRecurVersion_1_0(item, project, pi, postLoadingItems, postLoadingScreens);
            }
        }

        /// <summary>
        /// Items are processed before screens. Each call receives the full postLoadingItems, so an
        /// action may target an item from any layout or screen.
        /// </summary>
        private void LoadItemsActionsVersion_1_0(Dictionary<SketchItemBase, SerializationInfo> postLoadingItems, Dictionary<WFItem, SerializationInfo> postLoadingScreens, WebWireframeProject project)
        {
            foreach (KeyValuePair<SketchItemBase, SerializationInfo> postItem in postLoadingItems) // Actions serializing (version 1.0)
            {
                ActionCase.DeserializeActions_Ver_10(postItem.Key, postItem.Value, postLoadingItems); 
            }

            foreach (KeyValuePair<WFItem, SerializationInfo> postScreen in postLoadingScreens)
            {
                ActionCase.DeserializeActions_Ver_10(postScreen.Key, postScreen.Value, postLoadingItems);
            }
        }

        #endregion
    }
    /// <summary>
    /// This is an attribute class with no members.
    /// </summary>
    class SaveLoadProperty : Attribute { }
}
