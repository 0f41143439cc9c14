/*
 * Manages the main window's floating side panels. A shared adorner over the window's DockPanel is
 * added while something moves and removed when it stops, and Show turns a SidePanel into a tab in
 * Panels. The static fields read Application.Current.MainWindow.Content when the class is first
 * used, so the main window and its DockPanel content must exist by then. Panels must be set before
 * Show or CloseAll.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using Rennorel.Runtime;
using System.Windows.Automation;
using System.Windows.Documents;

namespace Rennorel.UI
{
    class FloatersManager
    {
        public static TabControl Panels { get; set; }

        public static StackPanel LeftDockingArea { get; set; }

        public static StackPanel RightDockingArea { get; set; }

        
        static DockPanel mainArea = (DockPanel)Application.Current.MainWindow.Content;
        static TestAdorner floatersAdorner = new TestAdorner(mainArea, new FloatersButtons());

        static bool wasAdded = false;

        

        public static void OnMoving()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(mainArea);

            // OnMoving may run many times during one move; the flag adds the adorner once, until
            // OnStopMoving clears it.
            if (!wasAdded)
            {
                layer.Add(floatersAdorner);
                wasAdded = true;
            }
        }

        public static void OnStopMoving()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(mainArea);
            layer.Remove(floatersAdorner);
            wasAdded = false;
           
        }

        public static void Show(SidePanel sidePanel)
        {
            TabItem tb = new TabItem();
           
            PanelHost panel = new PanelHost();


            // Each SidePanel item becomes one PanelItemHost in the panel's ExpandersHost, with the
            // item title as header and its control as content.
            foreach (var item in sidePanel.Items)
            {
                PanelItemHost host = new PanelItemHost();
                host.ContentArea.Header = item.Title;
                host.ContentArea.Content = item.Control;
                panel.ExpandersHost.Children.Add(host);
            }
           

            tb.Content = panel;
            tb.Header = sidePanel.Title;
            tb.FontSize = 10;
            tb.Width = 70;
            tb.Height = 60;
            Panels.Items.Add(tb);
        }

        /// <summary>
        /// The first tab is the project tree from MainWindow.xaml; only the tabs added by Show go.
        /// </summary>
        public static void CloseAll()
        {
            while (Panels.Items.Count > 1)
            {
                Panels.Items.RemoveAt(1);
            }
        }
    }
}
