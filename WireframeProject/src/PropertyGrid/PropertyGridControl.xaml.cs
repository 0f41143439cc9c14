/*
 * Turns the [PublicProperty] properties of Item into rows: ForceReload builds one PropertyGridItem
 * per shown property through CreateItem and binds the rows to the list, grouped by Category. Each
 * row's Value change comes back through Item_PropertyChanged and becomes an undoable command, so
 * row editors never write to the object directly. Text boxes and the collection picker only set a
 * row's Value. PropertyEditorSelector then picks each row's editor template from its Component.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.PropertyGrid.Cmds;
using Rennorel.Projects.Wireframe.PropertyGrid.Editors;

namespace Rennorel.Projects.Wireframe.PropertyGrid
{
    /// <summary>
    /// Shows the [PublicProperty] properties of one object, or those every object of a list has,
    /// grouped by category. Each edit runs as a PublicPropertyChangedCommand through the undo service.
    /// </summary>
    public partial class PropertyGridControl : UserControl
    {
        /// <summary>
        /// Either one object or an IList of objects edited together.
        /// </summary>
        object item;
        AsyncObservableCollection<PropertyGridItem> items = new AsyncObservableCollection<PropertyGridItem>();

        /// <summary>
        /// Registered once per type, before any PickFromCollection_Click can ask the dialog service
        /// for this name.
        /// </summary>
        static PropertyGridControl()
        {
            DialogsService.RegisterDialog("CollectionItemSelector", typeof(CollectionItemSelector));
        }

        public PropertyGridControl()
        {
            InitializeComponent();
        }

        public object Item
        {
            get { return item; }
            set
            {
                // Every assignment rebuilds the rows, even when the same object is set again.
                item = value;
                ForceReload();
            }
        }

        /// <summary>
        /// Rebuilds the rows from the current values of the item.
        /// </summary>
        public void ForceReload()
        {
            // A text edit still pending in the focused box goes to the rows being replaced. Those
            // rows then stop sending edits, as their editors may still write to them while unloading.
            TextBox focused = Keyboard.FocusedElement as TextBox;
            // Only a box inside this grid is committed. Text_Commit uses only its sender, so a
            // null event argument is enough.
            if (focused != null && IsAncestorOf(focused))
            {
                Text_Commit(focused, null);
            }
            foreach (PropertyGridItem old in items)
            {
                old.PropertyChanged -= Item_PropertyChanged;
            }
            items = new AsyncObservableCollection<PropertyGridItem>();
            // A single object is wrapped in a one-element array. A null Item gives one null entry
            // and an empty list gives Count 0, and in both cases the check below leaves the grid
            // with no rows.
            IList links = item as IList ?? new[] { item };
            if (links.Count > 0 && links[0] != null)
            {
                foreach (PropertyInfo pi in links[0].GetType().GetProperties())
                {
                    // Properties come from the first object's type, and the other objects are
                    // matched by name only. For a list of a button and a label, a marked button
                    // property is shown only if the label has a property of that name.
                    if (!Attribute.IsDefined(pi, typeof(PublicPropertyAttribute))
                        || links.Cast<object>().Any(l => !l.GetType().GetProperties().Any(p => p.Name == pi.Name)))
                    {
                        continue;
                    }
                    // A list shows the values of its first object; an edit goes to every object.
                    PropertyGridItem pgi = CreateItem(pi, links[0]);
                    if (item is IList)
                    {
                        // A list fills ItemLinkColl and a single object sets ItemLink, so a row
                        // holds one kind of link, never both.
                        pgi.ItemLinkColl.AddRange(links.Cast<object>());
                    }
                    else pgi.ItemLink = item;
                    // Subscribed only after CreateItem has set the initial Value, so loading a
                    // value never issues a command.
                    pgi.PropertyChanged += Item_PropertyChanged;
                    items.Add(pgi);
                }
            }
            ListCollectionView view = new ListCollectionView(items);
            // Properties without PropertyCategory fall under "Misc".
            view.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
            itemsList.ItemsSource = view;
        }

        /// <summary>
        /// Describes one property of link and its editor, with the property's current value.
        /// </summary>
        internal static PropertyGridItem CreateItem(PropertyInfo pi, object link)
        {
            PropertyGridItem pgi = new PropertyGridItem();
            PropertyDecorName name = Attr<PropertyDecorName>(pi);
            PropertyCategory category = Attr<PropertyCategory>(pi);
            PropertyRange range = Attr<PropertyRange>(pi);
            PropertyOtherComponent other = Attr<PropertyOtherComponent>(pi);
            PropertyCollectionComponent collection = Attr<PropertyCollectionComponent>(pi);
            pgi.ItemLinkPropertyName = pi.Name;
            pgi.Name = name != null ? name.Name : pi.Name;
            pgi.Category = category != null ? category.Name : "Misc";
            pgi.ValueType = pi.PropertyType;
            if (range != null)
            {
                pgi.RangeFrom = range.From;
                pgi.RangeTo = range.To;
            }
            if (collection != null)
            {
                // The editor is chosen in this order: collection, explicit component, slider,
                // bool, brush, enum. The first match wins, and otherwise the row keeps its default
                // component.
                pgi.Component = PropertyGridComponent.Collection;
                // The loader must be a static non-public method of the declaring type (or a base
                // type) that takes no parameters and returns IEnumerable. GetMethod gives null
                // when none matches.
                MethodInfo mi = pi.DeclaringType.GetMethod(collection.LoaderMethodName,
                    BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                pgi.CollectionLoader = Delegate.CreateDelegate(typeof(CollectionLoader), mi) as CollectionLoader;
            }
            else if (other != null) pgi.Component = other.Component;
            else if (Attr<PropertySliderComponent>(pi) != null) pgi.Component = PropertyGridComponent.Slider;
            else if (pi.PropertyType == typeof(bool)) pgi.Component = PropertyGridComponent.Bool;
            else if (typeof(Brush).IsAssignableFrom(pi.PropertyType)) pgi.Component = PropertyGridComponent.Brush;
            else if (pi.PropertyType.IsEnum) pgi.Component = PropertyGridComponent.Enum;
            // Checked after the chain, so an enum picked through PropertyOtherComponent also gets
            // its values list.
            if (pgi.Component == PropertyGridComponent.Enum)
            {
                pgi.ItemsSource = Enum.GetValues(pi.PropertyType);
            }
            // For a list, this is the first object's value.
            pgi.Value = pi.GetValue(link, null);
            return pgi;
        }

        static T Attr<T>(PropertyInfo pi) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(pi, typeof(T));
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyGridItem pgi = sender as PropertyGridItem;
            // A value set while undo or redo applies a change is skipped, so undoing does not
            // record a new command.
            if (e.PropertyName != "Value" || pgi.IsUndoOrRedoing)
            {
                return;
            }
            UndoRedoService.GetService().Execute(new PublicPropertyChangedCommand(pgi, pgi.ItemLinkPropertyName, pgi.Value));
        }

        /// <summary>
        /// Text is converted to the property's own type; text that does not convert changes nothing.
        /// </summary>
        private void Text_Commit(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            PropertyGridItem pgi = box.DataContext as PropertyGridItem;
            if (pgi == null)
            {
                return;
            }
            try
            {
                // Parsing uses the invariant culture, so "1.5" becomes 1.5 for a double whatever
                // the user's locale is. On failure the row's Value stays as it was.
                pgi.Value = TypeDescriptor.GetConverter(pgi.ValueType).ConvertFromInvariantString(box.Text);
            }
            catch (Exception)
            {
            }
        }

        private void PickFromCollection_Click(object sender, RoutedEventArgs e)
        {
            PropertyGridItem pgi = (sender as FrameworkElement).DataContext as PropertyGridItem;
            // The dialog receives the row's loader. Cancelling, or confirming with no data, leaves
            // the value unchanged.
            DialogResult result = DialogsService.ShowAsDialog("CollectionItemSelector", pgi.CollectionLoader);
            if (result.Result == true && result.ResultData != null)
            {
                pgi.Value = result.ResultData;
            }
        }
    }

    /// <summary>
    /// Picks the editor template whose key is the item's component; a size is edited as text.
    /// </summary>
    public class PropertyEditorSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is PropertyGridItem))
            {
                // Returning null lets WPF fall back to its default presentation for anything that
                // is not a row.
                return null;
            }
            PropertyGridComponent component = (item as PropertyGridItem).Component;
            // The key is the enum member's name, for example "Bool" or "Brush", and FindResource
            // throws when no resource has that key.
            string key = component == PropertyGridComponent.SizeElement ? "Text" : component.ToString();
            return (container as FrameworkElement).FindResource(key) as DataTemplate;
        }
    }
}
