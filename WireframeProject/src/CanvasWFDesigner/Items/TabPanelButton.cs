/*
 * A tab header drawn as a sketched rectangle around a text block that is bound to the owning tab's
 * HeaderText. Its background switches between white (selected) and light grey (unselected), and a
 * left click makes the owning tab the panel's selected item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Header of one tab of a TabPanel; a click selects the tab.
    /// </summary>
    public class TabPanelButton : UserControl
    {
        SketchRectangle border = new SketchRectangle() { BorderBrush = new SolidColorBrush(Color.FromRgb(0x60, 0x60, 0x60)) };

        public TabPanelButton(TabPanelItem owner)
        {
            Owner = owner;
            TextBlock header = new TextBlock() { Margin = new Thickness(8, 3, 8, 3) };
            // The binding's Source is the tab itself, so renaming the tab updates the header
            // without any code here.
            header.SetBinding(TextBlock.TextProperty, new Binding("HeaderText") { Source = owner });
            border.Content = header;
            Content = border;
            SetUnselected();
        }

        public TabPanelItem Owner { get; private set; }

        public void SetSelected()
        {
            border.Background = Brushes.White;
        }

        public void SetUnselected()
        {
            border.Background = Brushes.LightGray;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Owner.Owner is the TabPanel holding this tab; the selection is set on the panel, not
            // on this button.
            Owner.Owner.SelectedItem = Owner;
        }
    }
}
