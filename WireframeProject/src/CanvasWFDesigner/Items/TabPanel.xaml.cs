/*
 * Canvas item that shows a row of tab headers above stacked content areas, one per TabPanelItem in
 * Panels. Changes to Panels drive the visuals: each added tab gets a TabPanelButton in
 * tabHeaderPanel and a hidden ItemsContainer in itemsPanel, which becomes the tab's Content. A
 * removal takes both away again. SelectedItem marks one tab's button as selected and makes its
 * container visible and raised. Saving writes each tab's own info plus the selected tab's Uid;
 * loading rebuilds the tabs in order and then restores the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Логика взаимодействия для TabPanel.xaml
    /// </summary>
    public partial class TabPanel : SketchItemBase
    {
        TabPanelItem selectedItem;

        /// <summary>
        /// Subscribed in Init, so adds and removes here keep the header and content panels in step.
        /// </summary>
        ObservableCollection<TabPanelItem> panels = new ObservableCollection<TabPanelItem>();

        public TabPanel()
        {
            Init();
        }

        public TabPanel(CanvasWFDesigner des)
            : base(des)
        {
            Init();
        }

        /// <summary>
        /// Both constructors run this; the handler is attached before the default tab is added, so
        /// that tab also gets its button and container.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            panels.CollectionChanged += panels_CollectionChanged;

            //Инициализировать QuickPanel
            this.QuickPanelConfiguration = new Adorners.QuickPanel.QuickPanelConfiguration(this);
            this.QuickPanelConfiguration.ShowTextTools = false;
            this.QuickPanelConfiguration.CustomPanels.Add(new TabPanelQuickPanel(this));


            //Добавить таб по умолчанию
            TabPanelItem item = new TabPanelItem() { HeaderText = "Default Tab" };
            this.panels.Add(item);
            // Selected after the add, because the add creates the button and container that
            // SelectedItem toggles.
            SelectedItem = item;
        }

        internal override void OnRemoving()
        {
            base.OnRemoving();

            //Удалить элементы в табах
            foreach (var panel in this.Panels)
            {
                // Each tab's Content is the ItemsContainer set up on add, which wraps a
                // SketchContainer; its controls are removed through the designer.
                var items = ((panel.Content as ItemsContainer).Content as SketchContainer).GetContainerControls();
                foreach (var item in items)
                {
                    this.Designer.RemoveItem(item, ((panel.Content as ItemsContainer).Content as SketchContainer).itemsArea);
                }
            }
        }

        void panels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var newItem in e.NewItems)
                {
                    var tabItem = newItem as TabPanelItem;
                    tabItem.Owner = this;
                    if (tabItem != null)
                    {
                        TabPanelButton button = new TabPanelButton(tabItem);
                        button.Margin = new Thickness(1);
                        tabHeaderPanel.Children.Add(button);

                        ItemsContainer container = new ItemsContainer(tabItem);
                        container.Visibility = System.Windows.Visibility.Hidden;
                        itemsPanel.Children.Add(container);

                        // Content links the tab to its container; OnRemoving and the remove branch
                        // reach the container through it.
                        tabItem.Content = container;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    var panel = item as TabPanelItem;
                    if (panel != null)
                    {
                        TabPanelButton delButton = null;
                        foreach(var child in this.tabHeaderPanel.Children)
                        {
                            // Header buttons are matched by the Uid of their tab; if several
                            // match, the last one wins.
                            if(child is TabPanelButton && (child as TabPanelButton).Owner.Uid == panel.Uid)
                            {
                                delButton = child as TabPanelButton;
                            }
                        }

                        if (delButton != null)
                        {
                            tabHeaderPanel.Children.Remove(delButton);
                            itemsPanel.Children.Remove(panel.Content);
                        }

                        // After a removal the first remaining tab is selected; when none remain
                        // nothing is.
                        this.SelectedItem = panels.FirstOrDefault();
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset, such as the one from Panels.Clear during loading, drops all headers and
                // containers; SelectedItem is not changed here.
                tabHeaderPanel.Children.Clear();
                itemsPanel.Children.Clear();
            }
        }

        /// <summary>
        /// Наборы объектов
        /// </summary>
        public ObservableCollection<TabPanelItem> Panels
        {
            get
            {
                return panels;
            }
        }

        /// <summary>
        /// Выбранный таб
        /// </summary>
        internal TabPanelItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Every button is reset first and only the one owned by value is marked, so a null
                // value leaves all buttons unselected.
                foreach (TabPanelButton button in this.tabHeaderPanel.Children.OfType<TabPanelButton>())
                {
                    button.SetUnselected();

                    if (button.Owner == value)
                    {
                        button.SetSelected();
                    }
                }

                foreach (ItemsContainer panel in this.itemsPanel.Children.OfType<ItemsContainer>())
                {
                    panel.Visibility = System.Windows.Visibility.Hidden;
                    // The selected container is raised to ZIndex 1 above the others at 0.
                    Panel.SetZIndex(panel, 0);

                    if (panel.Owner == value)
                    {
                        panel.Visibility = System.Windows.Visibility.Visible;
                        Panel.SetZIndex(panel, 1);
                    }
                }

                selectedItem = value;
            }

        }

        public override void GetObjectInfo(Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            //Сериализовать наборы объектов
            SerializeTabItems(info);

            //Сериализовать выделенный; Guid.Empty when no tab is left
            info.AddItem("#SelectedTab", this.SelectedItem != null ? this.SelectedItem.Uid : Guid.Empty);
        }

        private void SerializeTabItems(Runtime.Serialization.SerializationInfo info)
        {
            List<Runtime.Serialization.SerializationInfo> itemsInfoList = new List<Runtime.Serialization.SerializationInfo>();
            foreach (var panel in this.Panels)
            {
                itemsInfoList.Add(panel.GetObjectInfo());
            }

            info.AddItem("#ItemsColl", itemsInfoList);
        }

        public override void SetObjectInfo_Version_1_0(Runtime.Serialization.SerializationInfo info)
        {
            base.SetObjectInfo_Version_1_0(info);

            var tabInfo = info.Items["#ItemsColl"] as List<Runtime.Serialization.SerializationInfo>;

            // Clear raises a Reset that empties both visual panels, including the default tab
            // built by the constructor.
            this.Panels.Clear();
            foreach (var tabItemInfo in tabInfo)
            {
                var item = new TabPanelItem();
                // Added before its saved state is applied, so the add handler creates its button
                // and container first.
                this.Panels.Add(item);

                item.SetObjectInfo(tabItemInfo);
            }

            // Nothing is selected if no loaded tab carries the saved selected Uid.
            this.SelectedItem = this.Panels.Where(i => i.Uid == ((Guid)info.Items["#SelectedTab"])).FirstOrDefault();
        }
    }
}
