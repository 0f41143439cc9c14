/*
 * Holds one wireframe screen's design items, layers, item groups, radio button group names, events
 * and optional style, and saves or restores them as one SerializationInfo file named after the
 * screen's UniqueId. Saving writes the items, then layers and groups that refer to those items
 * only by UniqueId, plus actions, radio groups and resources. Loading recreates the items first
 * and then attaches container children. After that it moves items into layer canvases and rebuilds
 * groups by looking up those ids. Subclasses add their own data through two virtual hooks: one is
 * called early in save, the other last in load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Designers;
using System.Windows;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using System.Windows.Documents;
using SW = System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.Dialogs;
using System.Windows.Shell;
using ICSharpCode.SharpZipLib.Zip;
using Rennorel.Projects.Wireframe.Proj.Export.Html;


namespace Rennorel.Projects.Wireframe.Proj
{
    public abstract class WFItem : ProjectItem, IStylable, IEventsHolder
    {
        Style style = null;
        ObservableCollection<SketchItemBase> designerItems = new ObservableCollection<SketchItemBase>();
        ObservableCollection<string> radioButtonGroups = new ObservableCollection<string>();
        ObservableCollection<LayerItem> layers = new ObservableCollection<LayerItem>();
        ObservableCollection<ItemsGroup> groups = new ObservableCollection<ItemsGroup>();
        ObservableCollection<ItemEvent> objectEvents = new ObservableCollection<ItemEvent>();


        public WFItem()
        {
            // A new screen starts with one radio group; loading replaces the whole collection with
            // the saved one.
            RadioButtonGroups.Add("DefaultGroup"); 
        }


        /// <summary>
        /// Yields null when the designer instance is not a CanvasWFDesigner.
        /// </summary>
        protected CanvasWFDesigner.CanvasWFDesigner TypedDesigner { get { return designerInstance as CanvasWFDesigner.CanvasWFDesigner; } }

        public ObservableCollection<SketchItemBase> DesignerItems { get { return designerItems; }}
        public ObservableCollection<string> RadioButtonGroups { get { return radioButtonGroups; } }
        public ObservableCollection<LayerItem> Layers { get { return layers; } }
        public ObservableCollection<ItemsGroup> Groups { get { return groups; } }
        public Style ObjectStyle
        {
            get { return style; }
            // Keeps listener registration in step with the field: the previous style stops
            // notifying this item and the new one starts. Setting null when already null returns
            // without touching anything, and assigning the current style again removes and then
            // re-adds the listener.
            set
            {
                if (value == null)
                {
                    if (style != null)
                    {
                        style.RemoveListener(this);                        
                    } 
                    else return;
                }
                else
                {
                    if (style != null)
                    {
                        style.RemoveListener(this);
                    }
                    value.AddListener(this);
                }
                style = value;
            }
        }
        public ObservableCollection<ItemEvent> ObjectEvents { get { return objectEvents; } }


        /// <summary>
        /// The item's OnAdding runs before the collection changes, so it runs before any
        /// collection-changed handler sees the item; removal uses the same order.
        /// </summary>
        public void AddDesignItem(SketchItemBase item)
        {
            item.OnAdding();
            designerItems.Add(item);
        }
        public void RemoveDesignItem(SketchItemBase item)
        {
            item.OnRemoving();
            designerItems.Remove(item);
        }


        public void SaveToHdd(string projectFolder, string subFolder)
        {
            // The file is projectFolder/subFolder/UniqueId, and FileMode.Create truncates any
            // earlier save of this screen.
            using (Stream stream = File.Open(Path.Combine(projectFolder, subFolder, UniqueId.ToString()), FileMode.Create))
            {
                SerializationInfo info = new SerializationInfo();
                if (ObjectStyle != null)
                {
                    // Only the style's id is written, not the style itself.
                    info.AddItem("#Style", ObjectStyle.UniqueId);
                }
                // The subclass hook runs before the common entries are added, on the same
                // SerializationInfo.
                GetAdditionalSerializationInfo(info);

                // Items are saved in DesignerItems order, which is the order load recreates them
                // in.
                List<SerializationInfo> itemsColl = new List<SerializationInfo>();
                foreach (var item in DesignerItems)
                {
                    SerializationInfo innerInfo = new SerializationInfo();
                    item.GetObjectInfo(innerInfo);
                    itemsColl.Add(innerInfo);
                }
                info.AddItem("ItemsColl", itemsColl);

                // Layers record item membership by UniqueId only, so an item must also be in
                // ItemsColl for load to place it on a layer.
                info.AddItem("LayersColl", SaveLayers());

                info.AddItem("Actions", ActionCase.SerializeEventHolder(this));
                info.AddItem("RadioGroups", RadioButtonGroups);

                Dictionary<object, object> resources = new Dictionary<object, object>();
                foreach (var item in AdditionalResources)
                {
                    // Keys and values are converted to ordinary form here, and load converts them
                    // back with Converter.ConvertToWpf.
                    resources.Add(Converter.ConvertToOrdinary(item.Key), Converter.ConvertToOrdinary(item.Value));
                }
                info.AddItem("AdditionalResources", resources);

                List<List<Guid>> groupsColl = new List<List<Guid>>();
                foreach (var group in Groups)
                {
                    List<Guid> grColl = new List<Guid>();
                    // Groups hold weak references; collected items are skipped, so a saved group
                    // may hold fewer ids than it had entries, or none. The target is read once,
                    // so a collection after the check cannot make it null.
                    foreach (WeakReference item in group)
                    {
                        SketchItemBase target = item.Target as SketchItemBase;
                        if (target != null)
                        {
                            grColl.Add(target.UniqueId);
                        }
                    }
                    groupsColl.Add(grColl);
                }
                info.AddItem("Groups", groupsColl);

                SerializationInfo.Serialize(info, stream);
            }
        }
        /// <summary>
        /// For each layer it records its id, name, click-through flag, index and background, plus
        /// the ids of the SketchItemBase children on its canvas; other canvas children are skipped.
        /// </summary>
        List<SerializationInfo> SaveLayers()
        {
            List<SerializationInfo> layersInfo = new List<SerializationInfo>();

            foreach (var layer in Layers)
            {
                SerializationInfo info = new SerializationInfo();
                info.AddItem("LayerUid", layer.UniqueId);
                info.AddItem("Name", layer.Name);
                info.AddItem("IsClickThru", layer.IsClickThru);
                info.AddItem("LayerIndex", layer.LayerIndex);
                info.AddItem("Bkg", Converter.ConvertToOrdinary(layer.Background));

                List<Guid> itemsUids = new List<Guid>();
                foreach (var item in layer.Canvas.Children)
                {
                    if (item is SketchItemBase)
                    {
                        itemsUids.Add((item as SketchItemBase).UniqueId);
                    }   
                }
                info.AddItem("Items", itemsUids);

                layersInfo.Add(info);
            }
            return layersInfo;
        }



        #region Load
        /// <summary>
        /// Returns every recreated item mapped to its own info. It returns an empty dictionary when
        /// no designer is available and null when deserialization yields nothing. The screen is
        /// added to postLoadingScreens before any item is built, so it is recorded even when the
        /// designer is missing.
        /// </summary>
        public Dictionary<SketchItemBase, SerializationInfo> LoadFromHddVersion_1_0(string projectFolder, string subfolder,
           Dictionary<WFItem, SerializationInfo> postLoadingScreens)
        {
            // Unlike save, this combines the directory part of projectFolder, so the caller passes
            // a path whose parent folder holds subfolder.
            using (Stream stream = File.Open(Path.Combine(Path.GetDirectoryName(projectFolder), subfolder, UniqueId.ToString()), FileMode.Open))
            {
                SerializationInfo info = SerializationInfo.Deserialize(stream);
                if (info != null)
                {
                    postLoadingScreens.Add(this, info);

                    /// load controls
                    var itemsColl = info.Items["ItemsColl"] as List<SerializationInfo>;
                    radioButtonGroups = info.Items["RadioGroups"] as ObservableCollection<string>;

                    var postLoading = new Dictionary<SketchItemBase, SerializationInfo>();
                    var allItems = new Dictionary<SketchItemBase, SerializationInfo>();
                    var designer = GetDesignerInstance(false) as Designer;
                    if (designer == null) return new Dictionary<SketchItemBase, SerializationInfo>();
                    if (itemsColl != null)
                    {
                        foreach (SerializationInfo innerInfo in itemsColl)
                        {
                            // The saved "#Type" name is resolved and constructed with the designer
                            // as the only argument. Instances that are not SketchItemBase are
                            // skipped and appear in neither returned dictionary.
                            var type = Type.GetType(innerInfo.Items["#Type"].ToString());
                            var item = Activator.CreateInstance(type, designer) as SketchItemBase;
                            if (item != null)
                            {
                                item.SetObjectInfo_Version_1_0(innerInfo);
                                AddDesignItem(item);

                                if (innerInfo.Items.ContainsKey("#_PostLoad_AddToContainer"))
                                {
                                    postLoading.Add(item, innerInfo);
                                }
                                 
                                allItems.Add(item, innerInfo);
                            }
                        }
                        // Container children are attached in a second pass, after all items exist,
                        // so a container saved later in the list is already created. If the
                        // container id is not found in the cache, the item is left as it was
                        // added.
                        foreach (var item in postLoading)
                        {
                            var containerUid = (Guid)item.Value.Items["#ContainerUid"];
                            var container = SketchContainer.ContainersCache(containerUid);
                            if (container != null)
                            {
                                container.AddContainerChild(item.Key);
                            }
                        }
                    }

                    //// New in version 1.0 layers support and items transition to layers
                    var layers = info.Items["LayersColl"] as List<SerializationInfo>;
                    if (layers != null)
                    {
                        // The counter carries across layers: a saved int LayerIndex is used as is,
                        // and a missing key gives the previous value plus one. So a file without
                        // indexes numbers its layers 1, 2, 3 in order.
                        int layerIndex = 0;
                        foreach (SerializationInfo innerInfo in layers)
                        {
                            string name = (string)innerInfo.Items["Name"];
                            Guid layerUid = (Guid)innerInfo.Items["LayerUid"];
                            bool isClickThru = (bool)innerInfo.Items["IsClickThru"];
                            if (!innerInfo.Items.UseByKeySafe("LayerIndex", val =>
                            {
                                if (val is int)
                                {
                                    layerIndex = (int)val;
                                }
                            }))
                            {
                                layerIndex++;
                            }
                            Brush bkg = Converter.ConvertToWpf(innerInfo.Items["Bkg"]) as Brush;

                            LayerItem layer = new LayerItem(layerIndex, name, designer as CanvasWFDesigner.CanvasWFDesigner, layerUid);
                            layer.IsClickThru = isClickThru;
                            layer.Background = bkg;
                            Layers.Add(layer);

                            var items = innerInfo.Items["Items"] as List<Guid>;
                            if (items != null)
                            {
                                foreach (var item in items)
                                {
                                    // An item is detached from its current Panel before being
                                    // added to the layer canvas, because WPF throws if an element
                                    // that already has a parent is added to another panel's
                                    // children. Ids with no matching item are ignored.
                                    var selected = DesignerItems.Where(i => i.UniqueId == item);
                                    if (selected.Any())
                                    {
                                        var control = selected.First();
                                        if (control.Parent is Panel)
                                        {
                                            (control.Parent as Panel).Children.Remove(control);
                                        }
                                        layer.Canvas.Children.Add(control);
                                    }
                                }
                            }

                        }
                        // This runs once, after every layer is populated, and only for the canvas
                        // designer.
                        if (designer is CanvasWFDesigner.CanvasWFDesigner)
                        {
                            (designer as CanvasWFDesigner.CanvasWFDesigner).SelectedLayer = null;
                            (designer as CanvasWFDesigner.CanvasWFDesigner).AddItemsFromParent();
                        }
                    }

                    info.Items.UseByKeySafe("AdditionalResources", val =>
                        {
                            Dictionary<object, object> resources = val as Dictionary<object, object>;
                            foreach (var item in resources)
                            {
                                AdditionalResources.Add(Converter.ConvertToWpf(item.Key), Converter.ConvertToWpf(item.Value));
                            }
                        }
                    );

                    // Groups are rebuilt by id lookup, and ids with no matching item are dropped.
                    // A group whose ids all miss is still added, empty, so group count and order
                    // match the file.
                    info.Items.UseByKeySafe("Groups", val =>
                        {
                            List<List<Guid>> groupsColl = val as List<List<Guid>>;
                            foreach (var group in groupsColl)
                            {
                                ItemsGroup grp = new ItemsGroup();
                                foreach (var item in group)
                                {
                                    var selected = DesignerItems.Where(i => i.UniqueId == item);
                                    if (selected.Any())
                                    {
                                        grp.Add(selected.First());
                                    }
                                }
                                Groups.Add(grp);
                            }
                        }
                    );

                    // The subclass hook runs last, after items, layers, resources and groups are
                    // restored, so overrides can rely on them.
                    SetAdditionalSerializationInfo_Version_1_0(info);
                    return allItems;
                }
                return null;
            }             
        }



        #endregion


        /// <summary>
        /// Place here code for adding specific properties 
        /// </summary>
        /// <param name="info"></param>
        protected virtual void GetAdditionalSerializationInfo(SerializationInfo info) { }
        /// <summary>
        /// Both hooks are empty by default, so subclasses override only the one they need.
        /// </summary>
        protected virtual void SetAdditionalSerializationInfo_Version_1_0(SerializationInfo info) { }

    }
}
