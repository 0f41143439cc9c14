/*
 * Exports a wireframe project as a static HTML site. ExportProject asks for a folder, flattens the
 * project tree into wrappers and passes them to Export. Export writes index.html, the files
 * folder, an empty marker file, the left panel and the copied support files, then one page file
 * for each wrapped wireframe item through WriteChildren. Every page is built by formatting
 * embedded resource templates with SmartFormat, and GetHtmlForItem renders each sketch item and
 * saves its bitmap parts as PNG files under files/images. CurrentPath and Wrappers are static and
 * keep the values of the latest Export call, and the registered formatters read them while
 * templates are formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using System.IO;
using SmartFormat;
using Rennorel.Projects.Wireframe.Dialogs;
using System.Windows.Resources;
using System.Windows;
using SmartFormat.Core.Formatting;
using SmartFormat.Core.Extensions;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.IO.Path;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Data;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using System.Collections.ObjectModel;
using System.Net;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// All state is static, and the static constructor below runs once, on first use of the class,
    /// before any export.
    /// </summary>
    static class HtmlExporter
    {
        /// <summary>
        /// Relative path, under the export folder, of the empty file that Export creates once the
        /// files folder exists.
        /// </summary>
        public const string PrototypeVerifFilePath = @"files/ptype.nfo";
        /// <summary>
        /// Screen templates keyed by exact runtime type, filled once for Page, SmartphoneScreen and
        /// ChangelogPage. A subclass of one of these types gets no template here.
        /// </summary>
        private static Dictionary<Type, string> screenTemplates = new Dictionary<Type, string>();
        // для рендера
        internal static string CurrentPath;
        /// <summary>
        /// Flattened project items of the latest Export call. CreateLeftPanel takes the default
        /// screen from it, and WriteChildren writes only items that have an entry here.
        /// CurrentPath, above, is also set by Export and is read by
        /// SketchItemsSmartFormatExtension.
        /// </summary>
        internal static List<ProjectItemWrapper> Wrappers { get; private set; }

        /// <summary>
        /// Template for one layer block, formatted with Layer, Content and LayoutType.
        /// </summary>
        private static string layerTemplate;
        /// <summary>
        /// Template for one annotation box, formatted with the annotation Fields and the annotated
        /// Item.
        /// </summary>
        private static string annotationBoxTemplate;

        /// <summary>
        /// SmartFormat extensions are inserted at index 0, so the one inserted last is tried first.
        /// Here that means SketchItems goes before GlobalVariables, and so on back up the list.
        /// Reordering these lines changes which formatter handles a value that more than one of
        /// them accepts. The sources and parser settings come from HtmlSmartFormat.Init.
        /// </summary>
        static HtmlExporter()
        {
            HtmlSmartFormat.Init();
            Smart.Default.InsertExtension(0, (IFormatter)new InlineCollectionSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new ProjectItemsCollectionSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new TabPanelContentSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new BrushSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new LBItemsCollectionSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new DropdownListCollectionSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new CursorSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new AnnotationsFieldsSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new GlobalVariablesCollectionSmartFormatExtension());
            Smart.Default.InsertExtension(0, (IFormatter)new SketchItemsSmartFormatExtension());

            // Templates are read once here. A missing resource makes GetResourceStream throw, and
            // an exception in a static constructor leaves the whole class unusable for the rest of
            // the application's run.
            StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/page.html"));
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                screenTemplates.Add(typeof(Page), sr.ReadToEnd());
            }
            resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/smartphonescreen.html"));
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                screenTemplates.Add(typeof(SmartphoneScreen), sr.ReadToEnd());
            }
            resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/changelogpage.html"));
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                screenTemplates.Add(typeof(ChangelogPage), sr.ReadToEnd());
            }
            resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/layer.html"));
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                layerTemplate = sr.ReadToEnd();
            }
            resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/annotationBox.html"));
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                annotationBoxTemplate = sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Looks up the template by exact type and falls back to an empty string. Formatting an
        /// empty template gives an empty page, so a wireframe item of another type still gets its
        /// page file, but with no content.
        /// </summary>
        private static string GetScreenTemplate(Type type)
        {
            if (screenTemplates.ContainsKey(type))
            {
                return screenTemplates[type];
            }

            return string.Empty;
        }

        /// <summary>
        /// Asks for the output folder and exports every item of the project tree. Only screens are
        /// checked, so the first screen in tree order is the one shown first.
        /// </summary>
        public static void ExportProject(WebWireframeProject project)
        {
            // Only a Result of true goes on, so both cancel and null stop the export.
            // ResultData.Path is then taken as the output folder.
            var result = Rennorel.Runtime.DialogsService.ShowAsDialog("BrowseFolder", null);
            if (result.Result != true)
            {
                return;
            }

            List<ProjectItemWrapper> wrappers = new List<ProjectItemWrapper>();
            // The walk starts at the root's children, so the root item itself never gets a
            // wrapper.
            AddWrappers(project.RootItem, wrappers);
            try
            {
                // NoDefaultScreenException comes from CreateLeftPanel. By then index.html and the
                // files folders have already been written, so they stay in the chosen folder.
                Export(project, (string)result.ResultData.Path, wrappers);
            }
            catch (NoDefaultScreenException)
            {
                MessagingService.ShowErrorMessage("The project has no screen to export.");
            }
        }

        /// <summary>
        /// Depth-first, each item before its descendants, so list order is tree order. Only
        /// wireframe items that are not folders start checked. Example: Folder A holding Page B,
        /// then Page C, gives [A unchecked, B checked, C checked].
        /// </summary>
        private static void AddWrappers(ProjectItem pi, List<ProjectItemWrapper> wrappers)
        {
            foreach (ProjectItem item in pi.Items)
            {
                wrappers.Add(new ProjectItemWrapper(item, item is WFItem && !(item is Folder)));
                AddWrappers(item, wrappers);
            }
        }

        /// <summary>
        /// The two static fields are set first because CreateLeftPanel, WriteChildren and the
        /// SmartFormat extensions read them while the steps below run. The files folder must exist
        /// before the marker file and the left panel are written into it.
        /// </summary>
        public static void Export(WebWireframeProject project, string path, List<ProjectItemWrapper> wrappers)
        {
            CurrentPath = path;
            Wrappers = wrappers;

            // When the root has no items, GetHtmlContainer returns an empty string, so index.html
            // is created empty. CreateLeftPanel then throws, because no wrapper can be checked.
            using (StreamWriter sw = new StreamWriter(File.Open(Path.Combine(path, "index.html"), FileMode.Create)))
            {
                sw.Write(GetHtmlContainer(project));
            }

            Directory.CreateDirectory(Path.Combine(path, "files"));
            Directory.CreateDirectory(Path.Combine(path, "files", "images"));
            // File.Create opens a stream, and disposing it at once leaves an empty file without
            // holding a handle on it.
            File.Create(Path.Combine(path, PrototypeVerifFilePath)).Dispose();

            CreateLeftPanel(project, path);
            CopyHelpFilesFromResources(path);
            // WriteChildren never reassigns path, so passing it by ref leaves Export's path
            // unchanged.
            WriteChildren(project.RootItem, ref path);
        }

        private static void CreateLeftPanel(WebWireframeProject project, string path)
        {
            StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/files/leftpanel.html"));
            // The checked wrappers, with the root excluded. The query is lazy and is run again by
            // both Any and First.
            var wrappers = Wrappers.Where(i => i.IsChecked == true && !(i.Owner is ProjectRootItem));

            if (!wrappers.Any())
            {
                throw new NoDefaultScreenException();
            }

            // The first checked wrapper in tree order becomes the default screen. In the
            // AddWrappers example that is Page B.
            var defaultScreen = wrappers.First().Owner.UniqueId;
            using (StreamWriter sw = new StreamWriter(File.Open(Path.Combine(path, "files", "leftpanel.html"), FileMode.Create)))
            {
                using (StreamReader sr = new StreamReader(resource.Stream))
                {
                    // The left panel template receives the root, the default screen id and the
                    // global variables. If those variables are an ObservableCollection of
                    // GlobalVariable, they are rendered by
                    // GlobalVariablesCollectionSmartFormatExtension.
                    sw.Write(Smart.Format(sr.ReadToEnd(), new
                    {
                        Root = project.RootItem,
                        DefScreenId = defaultScreen,
                        Vars = project.GlobalVariables
                    }));
                }
            }
        }

        /// <summary>
        /// Walks the tree again in the same order as AddWrappers. An item is written, and its
        /// children visited, only if it has a wrapper. The IsChecked flag is not read here, so
        /// unchecked items that have wrappers are still written. An item with no wrapper hides its
        /// whole subtree.
        /// </summary>
        private static void WriteChildren(ProjectItem pi, ref string path)
        {
            foreach (ProjectItem item in pi.Items)
            {
                if (Wrappers.Any(i => i.Owner == item))
                {
                    if (item is WFItem)
                    {
                        // The "N" format writes the id as 32 hex digits with no hyphens, so the
                        // file name is "a", those digits and ".html", inside the files folder.
                        using (StreamWriter sw = new StreamWriter(File.Open(Path.Combine(path, "files", string.Format("a{0}.html", item.UniqueId.ToString("N"))), FileMode.Create)))
                        {
                            // The four buffers fill the Items, MasterPageItems, Scripts and Layers
                            // placeholders of the screen template.
                            StringBuilder sbItems = new StringBuilder();
                            StringBuilder sbMasterPageItems = new StringBuilder();
                            StringBuilder sbJS = new StringBuilder();
                            StringBuilder sbLayers = new StringBuilder();

                            // The screen's own event scripts come first, then those of master page
                            // items, then those of the screen's items.
                            sbJS.Append(GetJScriptForItem(item as IEventsHolder));

                            // The Any check above guarantees a match. This wrapper's LayoutType is
                            // passed as an int to every layer template and to the screen template.
                            var wrapper = Wrappers.Where(i => i.Owner == item).First();
                            if (item is Page)
                            {
                                var screen = item as Page;
                                // Master page content is built before the screen's own, so master
                                // page layers come first in the Layers output.
                                if (screen.MasterPage != null)
                                {
                                    var masterLayerItems = new List<object>();
                                    // layers
                                    if (screen.MasterPage.Layers.Any())
                                    {
                                        foreach (LayerItem li in screen.MasterPage.Layers)
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            List<SketchItemBase> items = new List<SketchItemBase>();
                                            // Children are copied to a list before rendering
                                            // because GetHtmlForItem may remove an item from its
                                            // panel and insert it again, which would break an
                                            // enumeration of the live collection. Children that
                                            // are not sketch items become null and are skipped
                                            // below.
                                            foreach (object o in li.Canvas.Children)
                                            {
                                                items.Add(o as SketchItemBase);
                                            }

                                            foreach (SketchItemBase sib in items)
                                            {
                                                if (sib != null)
                                                {
                                                    sb.Append(GetHtmlForItem(sib, path));
                                                    // Records items already drawn inside a master page
                                                    // layer, so the designer item loop below does not
                                                    // draw them a second time.
                                                    masterLayerItems.Add(sib);
                                                }
                                            }

                                            sbLayers.Append(Smart.Format(layerTemplate, new 
                                            {
                                                Layer = li,
                                                Content = sb,
                                                LayoutType = (int)wrapper.LayoutType
                                            }));
                                        }
                                    }
                                    // OVER layers
                                    foreach (SketchItemBase sib in screen.MasterPage.DesignerItems)
                                    {
                                        // Scripts are collected for every designer item, including
                                        // those in layers or containers. Only the HTML output is
                                        // filtered.
                                        sbJS.Append(GetJScriptForItem(sib));

                                        if (sib.IsInContainer == false && !masterLayerItems.Contains(sib))
                                        { sbMasterPageItems.Append(GetHtmlForItem(sib, path)); }
                                    }
                                }
                            }

                            // Separate from masterLayerItems, so a master page item is filtered only against
                            // master page layers.
                            var layerItems = new List<object>();
                            
                            // layers
                            if (((item as WFItem).Layers.Any()))
                            {
                                // Same steps as for the master page layers, applied to this item's
                                // own layers.
                                foreach (LayerItem li in (item as WFItem).Layers)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    List<SketchItemBase> items = new List<SketchItemBase>();
                                    foreach (object o in li.Canvas.Children)
                                    {
                                        items.Add(o as SketchItemBase);
                                    }

                                    foreach (SketchItemBase sib in items)
                                    {
                                        if (sib != null)
                                        {
                                            sb.Append(GetHtmlForItem(sib, path));
                                            layerItems.Add(sib);
                                        }
                                    }

                                    sbLayers.Append(Smart.Format(layerTemplate, new 
                                    {
                                        Layer = li,
                                        Content = sb,
                                        LayoutType = (int)wrapper.LayoutType
                                    }));
                                }
                            }
                            // OVER layers
                            foreach (SketchItemBase sib in (item as WFItem).DesignerItems)
                            {
                                // Every designer item of the screen adds its scripts, whether or
                                // not its HTML was already drawn in a layer.
                                sbJS.Append(GetJScriptForItem(sib));

                                if (sib.IsInContainer == false && !layerItems.Contains(sib))
                                { sbItems.Append(GetHtmlForItem(sib, path)); }
                            }
                            // Changelog rows are appended after the designer items, so both end up
                            // in the same Items placeholder.
                            if (item is ChangelogPage) 
                            {
                                ChangelogPage cp = item as ChangelogPage;

                                // Newest entries come first. Entries with no date are compared as
                                // null, and descending order puts them last. Name and Content are
                                // HTML-encoded, and Content line breaks become br tags.
                                foreach (ChangelogItem ci in cp.Logs.OrderByDescending(i => i.Date))
                                {
                                    // The date uses ToShortDateString and so follows the current
                                    // culture. HtmlEncode returns null for null, hence the
                                    // fallback to an empty string. Only Environment.NewLine is
                                    // replaced, so a lone line feed stays as it is.
                                    sbItems.Append(string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", WebUtility.HtmlEncode(ci.Name), ci.Date.HasValue ? ci.Date.Value.ToShortDateString() : string.Empty, (WebUtility.HtmlEncode(ci.Content) ?? string.Empty).Replace(Environment.NewLine, "<br />")));
                                }
                            }

                            #region Заметки
                            // Every annotation whose object reference is still alive is added,
                            // whichever screen it belongs to. Each page file therefore gets boxes
                            // for all live annotations in the project.
                            StringBuilder sbAnoDescrs = new StringBuilder();
                            foreach (DataRow dr in AnnotationsDB.GetAllAnnotations())
                            {
                                if (dr[AnnotationsDB.OBJECT_REFERENCE_COLUMN_NAME] is WeakReference && (dr[AnnotationsDB.OBJECT_REFERENCE_COLUMN_NAME] as WeakReference).IsAlive)
                                {
                                    SketchItemBase sib = (dr[AnnotationsDB.OBJECT_REFERENCE_COLUMN_NAME] as WeakReference).Target as SketchItemBase;

                                    sbAnoDescrs.Append(Smart.Format(annotationBoxTemplate, new
                                    {
                                        Fields = AnnotationsDB.Fields,
                                        Item = sib
                                    }));
                                }
                            }
                            #endregion

                            // The template is chosen by the item's exact runtime type. Screen
                            // gives the template direct access to the item itself.
                            sw.Write(Smart.Format(GetScreenTemplate(item.GetType()), new
                            {
                                Items = sbItems,
                                MasterPageItems = sbMasterPageItems,
                                Scripts = sbJS,
                                Layers = sbLayers,
                                AnnotationBoxes = sbAnoDescrs,
                                Screen = item,
                                LayoutType = (int)wrapper.LayoutType
                            }));
                        }
                    }

                    // Recursion happens after this item's file is closed, and it also reaches
                    // folders and items that are not wireframe items.
                    WriteChildren(item, ref path);
                }
            }
        }

        /// <summary>
        /// An event with no script resource is skipped with its actions, and a missing action
        /// script skips only that action. Events with no actions are skipped.
        /// </summary>
        private static string GetJScriptForItem(IEventsHolder item)
        {
            StringBuilder sbRootScript = new StringBuilder();

            // Each event with actions yields one script, built from its event template with the
            // joined action scripts inside it.
            foreach (ItemEvent ie in item.ObjectEvents)
            {
                if (ie.Actions.Any())
                {
                    StringBuilder sbActionsScript = new StringBuilder();
                    foreach (ActionCase ac in ie.Actions)
                    {
                        StreamResourceInfo resource = null;
                        try
                        {
                            // The action script is named after the action's runtime type. For
                            // example, an action of class Foo loads js/Foo.js, and
                            // GetResourceStream throws when that resource is missing.
                            resource = Application.GetResourceStream(new Uri(string.Format(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/js/{0}.js", ac.GetType().Name)));
                        }
                        catch
                        {
                            sbActionsScript.Append(string.Empty);
                            continue;
                        }

                        using (StreamReader sr = new StreamReader(resource.Stream))
                        {
                            // Each action template receives the holder as Current, plus the event
                            // and the action.
                            sbActionsScript.Append(Smart.Format(sr.ReadToEnd(), new 
                            {
                                Current = item,
                                Event = ie,
                                Action = ac
                            }));
                        }
                    }

                    // The event script is looked up only after its actions are built. If it is
                    // missing, those built action scripts are dropped.
                    StreamResourceInfo eventResource = null;
                    try
                    {
                        eventResource = Application.GetResourceStream(new Uri(string.Format(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/js/{0}.js", ie.GetType().Name)));
                    }
                    catch
                    {
                        continue;
                    }

                    using (StreamReader sr = new StreamReader(eventResource.Stream))
                    {
                        // The joined action scripts go into the Actions placeholder, so the event
                        // script wraps them.
                        sbRootScript.Append(Smart.Format(sr.ReadToEnd(), new
                        {
                            Current = item,
                            Actions = sbActionsScript
                        }));
                    }
                }
            }

            return sbRootScript.ToString();
        }

        /// <summary>
        /// Called by WriteChildren and by SketchItemsSmartFormatExtension. An item without a valid
        /// measure is laid out in a temporary Viewbox first. The method then chooses a template,
        /// saves the item's bitmap parts as PNG files, puts the item back and formats the template.
        /// </summary>
        internal static string GetHtmlForItem(SketchItemBase item, string path)
        {
            #region Подготовка кеширование
            Viewbox v = new Viewbox();
            // The parent is captured before detaching, because the item's Parent changes once the
            // Viewbox holds it.
            var parent = item.Parent;
            // An index of -1 means the item was not detached.
            int index = -1;
            if (!item.IsMeasureValid)
            {
                // подсовываем вьюбоксу элемент и рендерим
                Size currentSize = new Size(item.ItemWidth, item.ItemHeight);
                // The position is kept so the item can be put back at the same index.
                index = (item.Parent as Panel).Children.IndexOf(item);
                (item.Parent as Panel).Children.Remove(item);
                // A WPF element can have only one logical parent, so it has to leave the panel
                // before it can become the Viewbox child.
                v.Child = item;

                // Measure and Arrange at the item's own size, and UpdateLayout runs any layout
                // still pending, before the bitmap parts are taken.
                v.Measure(currentSize);
                v.Arrange(new Rect(currentSize));
                v.UpdateLayout();
            }
            
            // берем шаблон
            StreamResourceInfo resource = null;
            try
            {
                // The template is named after the runtime type, as items/TypeName.html. A missing
                // resource throws and falls back to default_item.html.
                resource = Application.GetResourceStream(new Uri(string.Format(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/items/{0}.html", item.GetType().Name)));
            }
            catch
            {
                resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/items/default_item.html"));
            }
            
            // Each key names a bitmap part. Null parts are skipped, so the template finds no entry
            // for those keys.
            var dict = item.ExplodeToBitmapParts();

            Dictionary<string, ImageInfo> imageInfoDict = new Dictionary<string, ImageInfo>();
            if (dict.Any())
            {
                foreach (var kvp in dict)
                {
                    if (kvp.Value != null)
                    {
                        PngBitmapEncoder pbe = new PngBitmapEncoder();
                        pbe.Frames.Add(BitmapFrame.Create(kvp.Value));
                        // A new GUID for each part keeps file names from colliding across items
                        // and across exports into the same folder.
                        string filename = string.Format(@"img_{0}.png", Guid.NewGuid());
                        string partPath = Path.Combine(path, "files", "images", filename);
                        using (Stream stream = File.Create(partPath))
                        {
                            pbe.Save(stream);
                        }

                        // Path.Combine uses backslashes on Windows, and these become forward
                        // slashes for the web. For example, images\img_x.png becomes
                        // images/img_x.png, relative to the page files inside the files folder.
                        StringBuilder sb = new StringBuilder(Path.Combine("images", filename));
                        sb = sb.Replace('\\', '/');
                        // Width and Height are the bitmap's pixel size, not the item's layout
                        // size.
                        imageInfoDict.Add(kvp.Key, new ImageInfo()
                        {
                            Path = sb.ToString(),
                            Width = kvp.Value.PixelWidth,
                            Height = kvp.Value.PixelHeight
                        });
                    }
                }
            }

            // The item goes back to its place among the panel's children, so its z-order stays.
            if (v.Child != null)
            {
                // Clearing Child detaches the item from the Viewbox. Insert needs this, because
                // WPF refuses an element that still has a logical parent.
                v.Child = null;
                (parent as Panel).Children.Insert(index, item);
            }
            #endregion
            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                // TopLeft describes a box 2 pixels outside the item on every side. For a 100 by 50
                // item it is X -2, Y -2, Width 104, Height 54.
                return Smart.Format(sr.ReadToEnd(),
                    new 
                    {
                        Current = item,
                        TopLeft = new {
                             X=-2,Y=-2,Width= item.ItemWidth+4,Height=item.ItemHeight+4 
                        },
                        ImagesDictionary = imageInfoDict
                    });
            }
        }

        /// <summary>
        /// Formats the index.html template with the project as Prj, or returns an empty string when
        /// the root has no items. The resource is fetched before that check.
        /// </summary>
        private static string GetHtmlContainer(WebWireframeProject project)
        {
            StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/Export/Html/index.html"));
            if (project.RootItem.Items.Count == 0)
            {
                return string.Empty;
            }

            using (StreamReader sr = new StreamReader(resource.Stream))
            {
                return Smart.Format(sr.ReadToEnd(),
                    new 
                    {
                        Prj = project,
                    });
            }
        }

        /// <summary>
        /// Copies the fixed set of scripts, styles and images into the files folder. The images are
        /// copied with binary set so their bytes are kept as they are.
        /// </summary>
        private static void CopyHelpFilesFromResources(string path)
        {
            CopyFileFromResources(@"Export/Html/files/jquery-1.7.2.min.js", Path.Combine(path, "files", "jquery-1.7.2.min.js"));
            CopyFileFromResources(@"Export/Html/files/leftpanel.css", Path.Combine(path, "files", "leftpanel.css"));
            CopyFileFromResources(@"Export/Html/files/layering.js", Path.Combine(path, "files", "layering.js"));
            CopyFileFromResources(@"Export/Html/files/functions.js", Path.Combine(path, "files", "functions.js"));
            CopyFileFromResources(@"Export/Html/files/sessionstorage.js", Path.Combine(path, "files", "sessionstorage.js"));
            CopyFileFromResources(@"Export/Html/files/misc.css", Path.Combine(path, "files", "misc.css"));
            CopyFileFromResources(@"Export/Html/files/annotationgap.png", Path.Combine(path, "files", "annotationgap.png"), true);
            CopyFileFromResources(@"Export/Html/files/annotationgap_clicked.png", Path.Combine(path, "files", "annotationgap_clicked.png"), true);
            CopyFileFromResources(@"Export/Html/files/screen_mini.png", Path.Combine(path, "files", "screen_mini.png"), true);
            CopyFileFromResources(@"Export/Html/files/smartphone_mini.png", Path.Combine(path, "files", "smartphone_mini.png"), true);
            CopyFileFromResources(@"Export/Html/files/folder_mini.png", Path.Combine(path, "files", "folder_mini.png"), true);
            CopyFileFromResources(@"Export/Html/files/jquery.scrollTo-1.4.2-min.js", Path.Combine(path, "files", "jquery.scrollTo-1.4.2-min.js"));
            CopyFileFromResources(@"Export/Html/files/jquery.tools.js", Path.Combine(path, "files", "jquery.tools.js"));

            CopyFileFromResources(@"Export/Html/files/ie8.js", Path.Combine(path, "files", "ie8.js"));
            CopyFileFromResources(@"Export/Html/files/aplweb.scrollbars.js", Path.Combine(path, "files", "aplweb.scrollbars.js"));
            CopyFileFromResources(@"Export/Html/files/jquery.ba-resize.min.js", Path.Combine(path, "files", "jquery.ba-resize.min.js"));
            CopyFileFromResources(@"Export/Html/files/jquery.event.drag-2.2.js", Path.Combine(path, "files", "jquery.event.drag-2.2.js"));
            CopyFileFromResources(@"Export/Html/files/jquery.mousewheel.js", Path.Combine(path, "files", "jquery.mousewheel.js"));
            CopyFileFromResources(@"Export/Html/files/mousehold.js", Path.Combine(path, "files", "mousehold.js"));

            // The phone image comes from a different resource folder but still lands in the files
            // folder.
            CopyFileFromResources(@"Phones/android.png", Path.Combine(path, "files", "android.png"), true);
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. Text mode decodes the resource and encodes
        /// it again through the reader and writer, so files that are not text have to pass binary
        /// as true.
        /// </summary>
        private static void CopyFileFromResources(string uriPart, string realPath, bool binary = false)
        {
            if (!binary)
            {
                StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/" + uriPart));

                using (StreamWriter sw = new StreamWriter(File.Open(realPath, FileMode.Create)))
                {
                    using (StreamReader sr = new StreamReader(resource.Stream))
                    {
                        sw.Write(sr.ReadToEnd());
                    }
                }
            }
            else
            {
                StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/WireframeProject;component/Resources/" + uriPart));

                using (BinaryWriter bw = new BinaryWriter(File.Open(realPath, FileMode.Create)))
                {
                    using (BinaryReader br = new BinaryReader(resource.Stream))
                    {
                        // The buffer is sized to the stream's length, and the resource is read in
                        // a single Read call.
                        byte[] bytes = new byte[resource.Stream.Length];
                        br.Read(bytes, 0, bytes.Length);
                        bw.Write(bytes);
                    }
                }
            }
        }
    }

    #region Plugins
    /// <summary>
    /// Writes a JS object literal with a trailing comma after each entry. Names and values are
    /// escaped as JS strings.
    /// </summary>
    internal class GlobalVariablesCollectionSmartFormatExtension : SmartFormat.Core.Extensions.IFormatter
    {
        /// <summary>
        /// Name lets a template pick this formatter explicitly. CanAutoDetect lets SmartFormat try
        /// it when no formatter is named.
        /// </summary>
        public string Name { get; set; } = "globalvariables";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            object current = formattingInfo.CurrentValue;
            // Any other value returns false, so SmartFormat tries the next formatter. Example:
            // variables a = 1 and b = x give var globalVariables = {"a": "1","b": "x",};
            if (current is ObservableCollection<GlobalVariable>)
            {
                formattingInfo.Write("var globalVariables = {");
                foreach (GlobalVariable gv in current as ObservableCollection<GlobalVariable>)
                {
                    formattingInfo.Write(string.Format("\"{0}\": \"{1}\",", SpecialsSmartFormatExtension.JsString(gv.VariableName), SpecialsSmartFormatExtension.JsString(gv.DefaultValue)));
                }
                formattingInfo.Write("};");

                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Renders any sequence of sketch items as the joined output of GetHtmlForItem, saving their
    /// images under CurrentPath.
    /// </summary>
    internal class SketchItemsSmartFormatExtension : SmartFormat.Core.Extensions.IFormatter
    {
        public string Name { get; set; } = "sketchitems";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            object current = formattingInfo.CurrentValue;
            if (current is IEnumerable<SketchItemBase>)
            {
                IEnumerable<SketchItemBase> items = current as IEnumerable<SketchItemBase>;

                StringBuilder html = new StringBuilder();
                // The sequence is copied first because GetHtmlForItem can detach an item from its
                // panel and insert it again, which changes a collection this sequence may be
                // reading from.
                List<SketchItemBase> itemsCopy = new List<SketchItemBase>();
                foreach (var v in items)
                {
                    itemsCopy.Add(v);
                }

                foreach (SketchItemBase sib in itemsCopy)
                {
                    // CurrentPath must already have been set by Export, so this formatter is only
                    // meaningful while an export is running or after one.
                    html.Append(HtmlExporter.GetHtmlForItem(sib, HtmlExporter.CurrentPath));
                }

                formattingInfo.Write(html.ToString());
                return true;
            }
            // Returning false hands the value on to the other registered formatters.
            return false;
        }
    }
    #endregion
}
