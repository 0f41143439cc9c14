/*
 * A WPF panel that lists the events of the currently selected object so that their actions can be
 * edited. The static constructor registers the "ActionEditor" dialog, and setting ObjectToShow
 * refills the bound Events collection. Double-clicking an event opens that editor on it, and the
 * project is marked changed only when the editor reports a change.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe
{
    /// <summary>
    /// Interaction logic for ActionsPanel.xaml
    /// </summary>
    public partial class ActionsPanel : UserControl
    {
        WebWireframeProject project = null;
        ObservableCollection<ItemEvent> events = new ObservableCollection<ItemEvent>();

        /// <summary>
        /// This runs once before the type is first used, so the "ActionEditor" name is registered
        /// before any double-click asks DialogsService to show it.
        /// </summary>
        static ActionsPanel()
        {
            DialogsService.RegisterDialog("ActionEditor", typeof(Dialogs.ActionEditor));
        }

        internal ActionsPanel(WebWireframeProject project)
        {
            InitializeComponent();
            this.project = project;
            // The binding target is this one collection, which is cleared and refilled in place,
            // so the DataContext never has to be reset.
            this.DataContext = this.Events;
        }

        public ObservableCollection<ItemEvent> Events 
        {
            get { return events; }
        }

        internal object ObjectToShow
        {
            set
            {
                // Clearing first leaves the panel empty, rather than showing stale events, when
                // the new value is null or not an IEventsHolder.
                events.Clear();
                if (value is IEventsHolder)
                {
                    ObservableCollection<ItemEvent> objectEvents = (value as IEventsHolder).ObjectEvents;
                    if (objectEvents != null)
                    {
                        // The ItemEvent objects are shared with the holder, so edits made through
                        // the editor reach it. Events later added to or removed from the holder
                        // are not seen until ObjectToShow is set again.
                        foreach (ItemEvent itemEvent in objectEvents)
                        {
                            this.Events.Add(itemEvent);
                        }
                    }
                }
            }
        }


        private void TreeViewItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (items.SelectedItem is ItemEvent)
            {
                // The editor returns true when it changed the event's actions.
                if (DialogsService.ShowAsDialog("ActionEditor", items.SelectedItem).Result == true)
                {
                    SavingService.SetDocumentToChangedTable(project);
                }
                // The double-click is marked handled only when an event was selected, whether or
                // not the editor changed anything.
                e.Handled = true;
            }
        }

    }
}
