/*
 * A modal dialog that edits the action list of one ItemEvent; SetRuntimeData must supply that
 * event before the window is used. The constructor finds action kinds by reflection. Add creates
 * the chosen kind in the event's Actions, selecting an action shows its settings control, and the
 * delete command removes it. Any add, delete, or property change of a shown action sets a flag
 * that ShowAsDialog returns, and closing unhooks the property handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;

namespace Rennorel.Projects.Wireframe.Dialogs
{
    /// <summary>
    /// Interaction logic for ActionEditor.xaml: adds, edits and removes the actions of one event.
    /// </summary>
    internal partial class ActionEditor : Window, IDialog
    {
        ItemEvent itemEvent;
        bool changed = false;

        public ActionEditor()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            // Every action kind with an [ItemTitle] is offered, grouped by its [ItemCategory].
            Type actionType = typeof(CanvasWFDesigner.Actions.Action);
            // Only concrete subclasses of Action in that assembly that carry an ItemTitleAttribute
            // are listed. A kind without ItemCategory gets an empty category, which sorts first.
            var kinds = from t in actionType.Assembly.GetTypes()
                        where t.IsSubclassOf(actionType) && !t.IsAbstract
                        let title = t.GetCustomAttributes(typeof(ItemTitleAttribute), false).FirstOrDefault() as ItemTitleAttribute
                        let category = t.GetCustomAttributes(typeof(ItemCategory), false).FirstOrDefault() as ItemCategory
                        where title != null
                        select new ActionKind { Title = title.Title, Category = category != null ? category.Name : "", Type = t };
            ListCollectionView view = new ListCollectionView(kinds.OrderBy(k => k.Category).ThenBy(k => k.Title).ToList());
            // Grouping by Category gives the selector group headers; the list was pre-sorted, so
            // groups and the titles within them appear in alphabetical order.
            view.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
            actionKinds.ItemsSource = view;
            // Index 0 preselects the first kind so Add works without a choice. If no kinds were
            // found, nothing is selected and Add does nothing.
            actionKinds.SelectedIndex = 0;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            ActionKind kind = actionKinds.SelectedItem as ActionKind;
            if (kind != null)
            {
                // The kind's type needs a parameterless constructor and must be an ActionCase for
                // this cast to succeed.
                ActionCase action = (ActionCase)Activator.CreateInstance(kind.Type);
                itemEvent.Actions.Add(action);
                changed = true;
                actions.SelectedItem = action;
            }
        }

        private void actions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            settings.Content = null;
            CanvasWFDesigner.Actions.Action action = actions.SelectedItem as CanvasWFDesigner.Actions.Action;
            if (action != null)
            {
                // The settings control type must have a constructor that takes the action.
                settings.Content = Activator.CreateInstance(action.ActionSettingsControlType, action);
                // Listened to after the control has shown the current settings, so only the
                // user's choices count as changes.
                ((INotifyPropertyChanged)action).PropertyChanged -= Action_PropertyChanged;
                ((INotifyPropertyChanged)action).PropertyChanged += Action_PropertyChanged;
            }
        }

        private void Action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            changed = true;
        }

        private void DeleteActionCase_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = actions.SelectedItem != null;
        }

        private void DeleteActionCase_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command is enabled only while an action is selected, so SelectedItem is set
            // here.
            itemEvent.Actions.Remove(actions.SelectedItem as ActionCase);
            changed = true;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Every remaining action is unhooked, including ones never selected; removing a
            // handler that was never added has no effect.
            foreach (INotifyPropertyChanged action in itemEvent.Actions)
                action.PropertyChanged -= Action_PropertyChanged;
            base.OnClosed(e);
        }

        #region IDialog Members

        /// <summary>
        /// Returns true when an action was added, removed or edited.
        /// </summary>
        public bool? ShowAsDialog()
        {
            this.ShowDialog();
            // ShowDialog's own result is ignored, and the change flag is returned instead.
            return changed;
        }

        public void ShowAsWindow()
        {
            this.Show();
        }

        public void SetRuntimeData(object data)
        {
            // The cast throws if data is not an ItemEvent. The window title becomes the event's
            // name, and the list shows its actions directly, so edits go straight into the event.
            itemEvent = (ItemEvent)data;
            this.Title = itemEvent.Name;
            actions.ItemsSource = itemEvent.Actions;
        }

        public object GetDialogData()
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// An action kind offered by the editor.
    /// </summary>
    public class ActionKind
    {
        /// <summary>
        /// Title and Category are display text for the selector; Type is what Add instantiates.
        /// </summary>
        public string Title { get; set; }
        public string Category { get; set; }
        public Type Type { get; set; }
    }
}
