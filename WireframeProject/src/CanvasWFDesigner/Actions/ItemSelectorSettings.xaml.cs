/*
 * Settings panel that lets the user choose which designer item an item-targeting action works on.
 * The constructor reads the items of the page open in the current canvas designer and wraps each
 * one in a SketchItemListboxItem inside DesItems. It then preselects the action's current target.
 * Picking an entry in the list writes that entry's item back to the matching property of the
 * action. The action passed in is kept in owner, and it decides both which items are listed and
 * which property is read and written.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Interaction logic for ItemSelectorSettings.xaml
    /// </summary>
    public partial class ItemSelectorSettings : UserControl
    {
        /// <summary>
        /// The action being edited. It is set in the constructor before the list is filled, because
        /// the filtering and the preselection both branch on its concrete type.
        /// </summary>
        Action owner;
        /// <summary>
        /// Source for the list. The same collection instance is kept for the life of the control
        /// and is only cleared and refilled.
        /// </summary>
        public ObservableCollection<SketchItemListboxItem> DesItems { get { return desItems; } }
        ObservableCollection<SketchItemListboxItem> desItems = new ObservableCollection<SketchItemListboxItem>();

        public ItemSelectorSettings(Action owner)
        {
            this.InitializeComponent();

            this.owner = owner;

            try
            {
                // Both casts use as. If the current designer is not a CanvasWFDesigner, or its
                // project item is not a WFItem, the member access throws. The catch below then
                // reports a loading error and the list stays empty.
                var designerItems = ((Rennorel.Projects.Designers.Designer.Current as Wireframe.CanvasWFDesigner.CanvasWFDesigner)
                    .OwnerProjectItem as Wireframe.Proj.WFItem).DesignerItems;

                desItems.Clear();
                // Toggle button actions can only target buttons, so only Button items are offered
                // to them; every other action is offered every item.
                if (this.owner is ToggleButtonOn || this.owner is ToggleButtonOff)
                {
                    foreach (var item in designerItems)
                    {
                        if (item is Wireframe.CanvasWFDesigner.Items.Button)
                            desItems.Add(new SketchItemListboxItem() { Owner = item });
                    }
                }
                else
                {
                    foreach (var item in designerItems)
                    {
                        desItems.Add(new SketchItemListboxItem() { Owner = item });
                    }
                }
                // Runs after the list is filled, because the preselection searches desItems.
                SetSelected();
            }
            catch
            {
                MessagingService.ShowErrorMessage("Items loading error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Entries are matched by reference on Owner against the action's current target.
        /// FirstOrDefault yields null when the target is unset, collected or not listed, which
        /// leaves nothing selected. Action types not named here get no preselection.
        /// </summary>
        private void SetSelected()
        {
            if (owner is HideItem)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as HideItem).ItemToHide select i).FirstOrDefault();
            else if (owner is ShowItem)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ShowItem).ItemToShow select i).FirstOrDefault();
            else if (owner is ToggleVisibility)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ToggleVisibility).Item select i).FirstOrDefault();
            else if (owner is DisableItem)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as DisableItem).TargetItem select i).FirstOrDefault();
            else if (owner is EnableItem)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as EnableItem).TargetItem select i).FirstOrDefault();
            else if (owner is ToggleDisable)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ToggleDisable).TargetItem select i).FirstOrDefault();
            else if (owner is ToggleButtonOn)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ToggleButtonOn).TargetItem select i).FirstOrDefault();
            else if (owner is ToggleButtonOff)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ToggleButtonOff).TargetItem select i).FirstOrDefault();
            else if (owner is ScrollToItem)
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ScrollToItem).ItemToShow select i).FirstOrDefault();
        }

        /// <summary>
        /// Mirror of SetSelected: the chosen entry's Owner is written to the same property that
        /// SetSelected reads. For ToggleButtonOn and ToggleButtonOff the value is cast to Button,
        /// which holds for every entry because only buttons are listed for them.
        /// </summary>
        private void items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (owner is HideItem)
                (owner as HideItem).ItemToHide = (items.SelectedValue as SketchItemListboxItem).Owner;
            else if (owner is ShowItem)
                (owner as ShowItem).ItemToShow = (items.SelectedValue as SketchItemListboxItem).Owner;

            else if (owner is ToggleVisibility)
                (owner as ToggleVisibility).Item = ((items.SelectedValue as SketchItemListboxItem).Owner);
            else if (owner is DisableItem)
                (owner as DisableItem).TargetItem = ((items.SelectedValue as SketchItemListboxItem).Owner);
            else if (owner is EnableItem)
                (owner as EnableItem).TargetItem = ((items.SelectedValue as SketchItemListboxItem).Owner);
            else if (owner is ToggleDisable)
                (owner as ToggleDisable).TargetItem = ((items.SelectedValue as SketchItemListboxItem).Owner);
            else if (owner is ToggleButtonOn)
                (owner as ToggleButtonOn).TargetItem = ((items.SelectedValue as SketchItemListboxItem).Owner as Wireframe.CanvasWFDesigner.Items.Button);
            else if (owner is ToggleButtonOff)
                (owner as ToggleButtonOff).TargetItem = ((items.SelectedValue as SketchItemListboxItem).Owner as Wireframe.CanvasWFDesigner.Items.Button);
            else if (owner is ScrollToItem)
                (owner as ScrollToItem).ItemToShow = (items.SelectedValue as SketchItemListboxItem).Owner;

        }
    }

    /// <summary>
    /// Display wrapper that pairs a designer item with the name shown in the list.
    /// </summary>
    public class SketchItemListboxItem
    {
        public SketchItemBase Owner { get; set; }
        /// <summary>
        /// Read from the item on each access, so it reflects the item's name at the moment the
        /// binding reads it.
        /// </summary>
        public string Name { get { return Owner.ItemName; } }
    }
}
