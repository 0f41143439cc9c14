/*
 * Lets the user pick a tab panel on the current screen and one of its tabs as the target of a
 * ChangeSelectedTab action. On construction it collects the screen's tab panels into `panels`,
 * each wrapped in a TabPanelListItem. The first list's selection fills the second list with that
 * panel's tabs and sets Owner.TargetPanel. The second list's selection sets Owner.ChangeToItem.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Collections.ObjectModel;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
	/// <summary>
	/// Interaction logic for ChangeSelectedTabSettings.xaml
	/// </summary>
	public partial class ChangeSelectedTabSettings : UserControl
	{
		public ChangeSelectedTab Owner { get; private set; }

		ObservableCollection<TabPanelListItem> panels = new ObservableCollection<TabPanelListItem>();

		public ChangeSelectedTabSettings(ChangeSelectedTab owner)
		{
			this.InitializeComponent();
			this.Owner = owner;
			try
			{
				// Matches the exact TabPanel type, so subclasses are left out. If the current
				// designer is not a CanvasWFDesigner, or its item is not a WFItem, the cast yields
				// null and the catch below handles the resulting exception.
				var tp = from i in ((Designer.Current as CanvasWFDesigner).OwnerProjectItem as WFItem).DesignerItems
						 where i.GetType() == typeof(Items.TabPanel)
						 select i;
				// Emptied before filling, so the list shows only the panels found by this query.
				panels.Clear();
				foreach (SketchItemBase tabPanel in tp)
				{
					panels.Add(new TabPanelListItem() { Owner = tabPanel as Items.TabPanel });
				}
				tabPanels.ItemsSource = panels;
			}
			catch
			{
				// Any failure while loading leaves the list without a source; the only sign of it
				// is this message.
				MessagingService.ShowErrorMessage("TabPanels loading error");
			}
		}

		private void tabPanels_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			TabPanelListItem selected = tabPanels.SelectedValue as TabPanelListItem;
			if (selected != null)
			{
				panelItems.ItemsSource = selected.Owner.Panels;
			}
			// Cleared to null when nothing is selected, as ChangeToItem is below.
			Owner.TargetPanel = selected != null ? selected.Owner : null;
		}

		private void panelItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The value becomes null when the selection is cleared or is not a TabPanelItem.
			Owner.ChangeToItem = panelItems.SelectedValue as TabPanelItem;
		}
	}


	public class TabPanelListItem
	{
		public Items.TabPanel Owner { get; set; }

		public string Name
		{
			get { return Owner.ItemName; }
		}
	}

	public class TabPanelItemListItem
	{
		internal TabPanelItem Owner { get; set; }

		public string Name
		{
			get { return Owner.HeaderText; }
		}
	}
}
