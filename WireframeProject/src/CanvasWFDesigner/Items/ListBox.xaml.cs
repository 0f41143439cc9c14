/*
 * A sketched list box whose entries are LBItem objects, held in one observable collection that is
 * bound to the items control. A double click swaps the list for a text editor with one entry per
 * line. Losing focus parses that text back into entries, keeps the selection of texts that
 * survive, and marks the project changed. Single clicks toggle an entry's selection. Saving writes
 * the entries under "#Items"; loading clears the collection and rebuilds it from those records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Runtime.IO;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for ListBox.xaml. A double click edits the entries as lines of text; a
    /// click on an entry toggles its selection.
    /// </summary>
    public partial class ListBox : SketchItemCommonUI
    {
        /// <summary>
        /// The collection is created by the field initializer before Init binds it, so ItemsSource
        /// always points at this instance; later code clears and refills it but never replaces it.
        /// </summary>
        ObservableCollection<LBItem> lbItems = new ObservableCollection<LBItem>();
        bool isMultiselectMode;

        public ListBox()
        {
            Init();
        }

        public ListBox(CanvasWFDesigner da)
            : base(da)
        {
            // Init runs before the sample entries are added, so the items control is already bound
            // when they appear.
            Init();
            LBItems.Add(new LBItem(this) { Text = "Item1" });
            LBItems.Add(new LBItem(this) { Text = "Item2" });
            LBItems.Add(new LBItem(this) { Text = "Item3" });

            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new ListBoxSelectionChangedEvent());
        }

        void Init()
        {
            InitializeComponent();
            items.ItemsSource = LBItems;
        }

        public ObservableCollection<LBItem> LBItems
        {
            get { return lbItems; }
        }

        [PublicProperty]
        [PropertyDecorName("Multiselect")]
        [PropertyCategory("Common")]
        public bool IsMultiselectMode
        {
            get { return isMultiselectMode; }
            set
            {
                isMultiselectMode = value;
                OnPropertyChanged("IsMultiselectMode");
            }
        }

        void listBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click enters editing. The editor gets the entries' texts joined by
            // newlines, so Item1, Item2 and Item3 become three lines.
            if (e.ClickCount == 2)
            {
                editor.Text = string.Join(Environment.NewLine, LBItems.Select(i => i.Text));
                editor.Visibility = Visibility.Visible;
                items.Visibility = Visibility.Hidden;
                editor.Focus();
                IsInEditingMode = true;
            }
        }

        void entry_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The entry comes from the clicked element's DataContext; a click on an element not
            // bound to an LBItem is ignored.
            LBItem item = (sender as FrameworkElement).DataContext as LBItem;
            if (e.ClickCount == 1 && item != null)
            {
                item.IsSelected = !item.IsSelected;
                SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
            }
        }

        /// <summary>
        /// Leaving the editor turns its lines into the entries; an entry keeps its selection when
        /// its text is kept.
        /// </summary>
        void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus also fires outside editing; without this guard the entries would be
            // rebuilt from old editor text.
            if (editor.Visibility != Visibility.Visible)
            {
                return;
            }

            // Selection is remembered by text. If any one of several entries with the same text
            // was selected, all lines with that text come back selected, and an edited line loses
            // its selection.
            var selected = new HashSet<string>(LBItems.Where(i => i.IsSelected).Select(i => i.Text));
            LBItems.Clear();
            // Both Windows and Unix line ends split the text. StringSplitOptions.None keeps empty
            // lines, so a trailing newline adds an empty entry.
            foreach (string line in editor.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                LBItems.Add(new LBItem(this) { Text = line, IsSelectedInternal = selected.Contains(line) });
            }

            editor.Visibility = Visibility.Collapsed;
            items.Visibility = Visibility.Visible;
            IsInEditingMode = false;
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            return new Dictionary<string, BitmapSource> { { "border", btnRect.ToBitmap() } };
        }

        public override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            // Each entry is written as its own SerializationInfo in a list under "#Items", which
            // is the shape SetObjectInfo_Version_1_0 casts back to.
            info.AddItem("#Items", LBItems.Select(i => i.GetObjectInfo()).ToList());
        }

        public override void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            base.SetObjectInfo_Version_1_0(info);

            // Replaces the sample entries of the designer constructor.
            LBItems.Clear();
            // The cast expects the List<SerializationInfo> that GetObjectInfo stores under
            // "#Items".
            foreach (SerializationInfo itemInfo in (List<SerializationInfo>)info.Items["#Items"])
            {
                LBItem item = new LBItem(this);
                item.SetObjectInfo_Version_1_0(itemInfo);
                LBItems.Add(item);
            }
        }
    }
}
