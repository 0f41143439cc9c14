/*
 * Keeps a named set of property grid items as a style and copies their values onto registered
 * stylable objects through reflection. The property is matched by name: each public property of an
 * object takes the value of the first item whose ItemLinkPropertyName equals that name. Listeners
 * are held by the base class as weak references; a listener is styled at registration and again on
 * each ApplyStyle call while it is still alive. A style is saved to a file named by its UniqueId
 * and loaded by assigning the id first, then reading that file's item list back into StyleItems.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Rennorel.Runtime;
using Rennorel.Runtime.Listening;
using System.ComponentModel;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Collections.ObjectModel;
using System.IO;
using Rennorel.Runtime.Serialization;
using System.Reflection;

namespace Rennorel.Projects.Wireframe.Proj
{
    public class Style : BaseListenerSubject<IStylable>, IUnique, INotifyPropertyChanged
    {
        ObservableCollection<PropertyGridItem> styleItems = new ObservableCollection<PropertyGridItem>();
        public ObservableCollection<PropertyGridItem> StyleItems { get { return this.styleItems; } }

        string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                // Raises the notification on every assignment, even when the name is unchanged.
                this.OnPropertyChanged("Name");
            }
        }

        public override void AddListener(IStylable stylableItem)
        {
            base.AddListener(stylableItem);
            // A newly registered object takes the style at once, so it needs no separate
            // ApplyStyle call.
            this.ApplyStyleTo(stylableItem, true);
        }

        public void ApplyStyle(bool overrideCurrent)
        {
            foreach (WeakReference sa in Listeners)
            {
                // Collected targets are skipped rather than removed, so dead entries stay in
                // Listeners.
                if (sa.IsAlive)
                    ApplyStyleTo(sa.Target as IStylable, overrideCurrent);
            }
        }

        public void ApplyStyleTo(IStylable obj, bool overrideCurrent)
        {
            PropertyInfo[] pis = obj.GetType().GetProperties();
            foreach (PropertyInfo stylableObjectproperty in pis)
            {
                // Several items may link to the same property name; only the first in collection
                // order is applied, so item order decides which value wins.
                var matchItems = StyleItems.Where(i => i.ItemLinkPropertyName == stylableObjectproperty.Name);
                if (matchItems.Count() <= 0)
                    continue;
                var matchItem = matchItems.First();

                // SetValue throws if the property has no setter or the value's type does not fit,
                // which ends the loop for the remaining properties.
                stylableObjectproperty.SetValue(obj, matchItem.Value, null);
            }
        }

        /// <summary>
        /// A style holds the public properties that are not marked non-templating, and the
        /// template-only ones.
        /// </summary>
        internal static bool Carries(PropertyInfo pi)
        {
            return (Attribute.IsDefined(pi, typeof(PublicPropertyAttribute)) && !Attribute.IsDefined(pi, typeof(PropertyNonTemplating)))
                || Attribute.IsDefined(pi, typeof(PropertyOnlyTemplating));
        }

        /// <summary>
        /// Every new instance gets a fresh id; loading replaces it with the stored one.
        /// </summary>
        Guid uid = Guid.NewGuid();
        public Guid UniqueId { get { return this.uid; } }

        public void SaveToHdd(string tempPath, string subfolder)
        {
            // FileMode.Create overwrites an earlier save of the same style.
            using (Stream fileStream = File.Open(Path.Combine
                (tempPath, subfolder, UniqueId.ToString()), FileMode.Create))
            {
                SerializationInfo styleInfo = new SerializationInfo();
                // Subclass entries are written into the same record, ahead of the item list.
                this.GetAdditionalSerializationInfo(styleInfo);

                List<SerializationInfo> itemInfos = new List<SerializationInfo>();
                SerializationInfo itemInfo;
                foreach (PropertyGridItem item in this.StyleItems)
                {
                    itemInfo = new SerializationInfo();
                    item.GetSerializationInfo(itemInfo);
                    itemInfos.Add(itemInfo);
                }

                styleInfo.AddItem("StyleItemsColl", itemInfos);

                SerializationInfo.Serialize(styleInfo, fileStream);
            }
        }
        public void LoadFromHddVersion_1_0(string tempPath, string subfolder, Guid guid, string name)
        {
            this.Name = name;
            // The id must be set before the path is built below, because the file name comes from
            // UniqueId.
            this.uid = guid;

            using (Stream fileStream = File.Open(Path.Combine
                (Path.GetDirectoryName(tempPath), subfolder, UniqueId.ToString()), FileMode.Open))
            {
                SerializationInfo o = SerializationInfo.Deserialize(fileStream);

                PropertyGridItem pgi;
                foreach (SerializationInfo info in o.Items["StyleItemsColl"] as List<SerializationInfo>)
                {
                    pgi = new PropertyGridItem();
                    pgi.SetSerializationInfoVersion_1_0(info);
                    // Loaded items are appended, so any items already in the style are kept
                    // alongside them.
                    this.styleItems.Add(pgi);
                }
            }
        }

        protected virtual void GetAdditionalSerializationInfo(SerializationInfo styleInfo)
        {
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        bool isInEditMode = false;
        public bool IsInEditMode
        {
            get { return this.isInEditMode; }
            set
            {
                isInEditMode = value;
                // Like Name, this notifies even when the value does not change.
                OnPropertyChanged("IsInEditMode");
            }
        }
    }
}
