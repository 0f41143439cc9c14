/*
 * Main application window that hosts the project tree, the workspace tabs, the tools panel and the
 * docked side panels, and handles the application-level commands (new, open, save, close). It
 * follows the project life cycle through two ProjectsFactory events: ClosingProjects tears the UI
 * down and ProjectOpened builds it back up from the project's saved view. Selecting a workspace
 * tab makes the designer inside it Designer.Current and swaps in that designer's tool panels, left
 * panel and menu tools. Window_Loaded registers the dialogs, checks the licence and then opens any
 * project path passed on the command line. The keyboardOff flag, the welcome tab and the
 * per-designer-type tool tab indexes are shared between these handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Rennorel.Projects;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Designers.UI.Interop;
using Rennorel.Projects.UI;
using Rennorel.Licensing;
using Rennorel.Runtime;
using Rennorel.Runtime.Documents;
using Rennorel.Runtime.IO;
using Rennorel.UI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Rennorel.Commands;

namespace Rennorel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Passed to the NewProject dialog when a new project is created.
        /// </summary>
        protected bool singleProjectInterface = true;

        /// <summary>
        /// Command-line arguments, kept from the constructor until Window_Loaded, which opens the
        /// first rooted path among them.
        /// </summary>
        private string[] args;
        /// <summary>
        /// Remembers, for each designer type, which tools panel tab was last selected, so switching
        /// back to any designer of that type restores the same tab.
        /// </summary>
        private Dictionary<Type, int> tabbedBarsSelectionIndexes = new Dictionary<Type, int>();

        /// <summary>
        /// Binds the tree and the tabs to their shared sources, wires undo/redo and the project
        /// events, and stores the arguments; the arguments are acted on in Window_Loaded.
        /// </summary>
        internal MainWindow(string[] args)
        {
            InitializeComponent();

            // hide the tools panel, the default project hasn't opened yet
            toolsPanel.Visibility = Visibility.Collapsed;

            // The tree shows the factory's shared data context, so project changes appear without
            // this window adding nodes itself.
            tvProjectTree.ItemsSource = Rennorel.Projects.ProjectsFactory.TreeViewDataContext;
            tabWorkspaces.ItemsSource = TabsService.Tabs;

            // Undo and Redo get command bindings only when the service is available; otherwise
            // those commands have no handler on this window.
            UndoRedoService disser = UndoRedoService.GetService(); // dissociated service :)
            if (disser != null)
            {
                // try to put the bindings via code
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, disser.OnExecuteUndo, disser.OnCanExecuteUndo));
                // Window-level bindings let Ctrl+Z and Ctrl+Y reach the service from whichever
                // element has focus, since routed commands bubble up to the window.
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, disser.OnExecuteRedo, disser.OnCanExecuteRedo));
            }

            // Both handlers are attached to static events, so the factory keeps a reference to
            // this window for as long as it exists.
            ProjectsFactory.ClosingProjects += new ProjectsFactory.ClosingProjectsEventHandler(ProjectsFactory_ClosingProjects);
            ProjectsFactory.ProjectOpened += new ProjectsFactory.ProjectOpenedEventHandler(ProjectsFactory_ProjectOpened);

            // context menu for items
            MenuAvailableProjectItems = new ObservableCollection<System.Windows.Controls.MenuItem>();
            // The context menu is bound to this collection, so the right-click handler only has to
            // rebuild the collection to change the menu.
            projectItemsMenu.ItemsSource = MenuAvailableProjectItems;

            this.args = args;
        }

        /// <summary>
        /// Restores the opened project's view: project tree visibility, its side panels, the right
        /// panel width and the tools panel.
        /// </summary>
        private void ProjectsFactory_ProjectOpened(Rennorel.Projects.Project project)
        {
            // can restore saved view
            if (!project.ShowProjectTree)
            {
                // no view toggle control, just get it back without wasting time searching it.
                defaultProjectTree.Visibility = Visibility.Collapsed;
                // not so expensive
                Panels.SelectedIndex = 1;
            }
            else
            {
                // The tree has to be made visible again, because a previous project may have
                // hidden it.
                defaultProjectTree.Visibility = Visibility.Visible;
            }

            // restores panels
            foreach (Rennorel.Projects.SidePanel panel in project.SidePanels)
            {
                // Each side panel saved with the project is shown again through the floaters
                // manager.
                FloatersManager.Show(panel);
            }

            // Undoes the start-up state from Window_Loaded, where the right column was set to
            // width 0 and its splitter disabled.
            RightPanelHolder.Width = new GridLength(320);
            splitterRight.IsEnabled = true;

            // The tools panel stays hidden from construction until the first project opens.
            toolsPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Resets the window before another project loads. History, tabs, floaters, the designer
        /// selection and the changed-document marks are all cleared, so nothing from the old
        /// project carries into the new one.
        /// </summary>
        private void ProjectsFactory_ClosingProjects()
        {
            // the closed project's commands must not be undone in the next one
            UndoRedoService.GetService().ClearHistory();

            // close all tabs including non designers
            TabsService.CloseAll();
            // custom floaters remain to close
            FloatersManager.CloseAll();
            // the last active designer stops counting as selected, so its window-wide bindings
            // no longer act on its items in the next project
            if (Designer.Current != null)
            {
                // Called after the tabs are closed; Designer.Current itself is not cleared here.
                Designer.Current.OnDesignerTabDeselected();
            }
            // safe marks
            SavingService.ClearChangedDocuments();

            // any side panel has its own container, not left panel has items
            LeftDockingCol.Children.Clear();
        }


        /// <summary>
        /// Backing collection of the tree's context menu, rebuilt on every right-click on a tree
        /// item.
        /// </summary>
        public ObservableCollection<MenuItem> MenuAvailableProjectItems { get; private set; }


        #region Toolbar / Menus

        /// <summary>
        /// Shows the About window as a modal dialog owned by this window, so it stays in front of
        /// it and blocks input to it.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow window = new AboutWindow();
            window.Owner = this;
            window.ShowDialog();
        }

        /// <summary>
        /// One handler serves the whole application menu: e.Source is the menu item that was
        /// clicked, and its Name selects the action. Names not listed here do nothing.
        /// </summary>
        private void appMenu_Click(object sender, RoutedEventArgs e)
        {
            if (e.Source is System.Windows.Controls.MenuItem)
            {
                System.Windows.Controls.MenuItem menuItem = e.Source as System.Windows.Controls.MenuItem;
                if (menuItem.Name != null)
                {
                    switch (menuItem.Name)
                    {
                        case "file_exit":
                            // Close goes through Window_Closing, so unsaved changes are still
                            // offered for saving.
                            this.Close();
                            return;

                        case "edit_history":
                            // The undo history window is modal and owned by this window.
                            HistoryStackWindow hw = new HistoryStackWindow();
                            hw.Owner = this;
                            hw.ShowDialog();
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Shared with other code so that the tool tab selection for each designer type is kept
        /// across tab switches.
        /// </summary>
        public Dictionary<Type, int> TabbedBarsSelectionIndexes
        {
            get { return tabbedBarsSelectionIndexes; }
        }

        /// <summary>
        /// Makes the first designer found in the newly selected tab the current one, deselects
        /// designers in the tabs being left, and rebuilds the tools panel, left panel and menu
        /// tools for that designer. Example: leaving a designer of type A while tools tab 2 is
        /// selected stores A→2; selecting a type B designer seen for the first time opens its tools
        /// on tab 0.
        /// </summary>
        private void tabWorkspaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabWorkspaces.SelectedItem is TabItem)
            {
                // note the selection of the designer being left, for later
                if (Designer.Current != null)
                {
                    // Must run before Designer.Current is replaced below, or the index would be
                    // saved under the new designer's type.
                    TabbedBarsSelectionIndexes[Designer.Current.GetType()] = toolsPanel.SelectedTab;
                }

                // hook design
                foreach (Designer item in UIHelpers.FindLogicalChildren<Designer>(tabWorkspaces.SelectedItem as TabItem))
                {
                    // Only the first designer in the tab's logical tree counts, because the loop
                    // breaks after handling it.
                    Designer.Current = item;

                    // In each removed tab only the first designer found is told it has been
                    // deselected.
                    if(e.RemovedItems.Count>0)
                    {
                        foreach(object i in e.RemovedItems)
                        {
                            if(i is DependencyObject)
                            {
                                IEnumerable<Designer> os = UIHelpers.FindLogicalChildren<Designer>(i as DependencyObject);
                                if(os.Any())
                                {
                                    os.First().OnDesignerTabDeselected();
                                }
                            }
                        }
                    }

                    // The new designer is notified only after the old ones have been deselected,
                    // so window-wide bindings do not act on both designers at once.
                    item.OnDesignerTabSelected();

                    // Stops after the first designer.
                    break;
                }

                // pills and side panels
                toolsPanel.Items.Clear();
                // The tools panel was emptied above and is now refilled with the current
                // designer's panels.
                if (Designer.Current != null)
                {
                    Designer currentDesigner = Designer.Current;

                    foreach (Rennorel.Projects.Designers.UI.Interop.Panel panel in currentDesigner.Panels)
                    {
                        toolsPanel.Items.Add(panel);
                    }

                    // get last selection index; a designer type seen for the first time gets 0
                    int lastIndex;
                    TabbedBarsSelectionIndexes.TryGetValue(currentDesigner.GetType(), out lastIndex);
                    // TryGetValue leaves lastIndex at 0 when the type has no entry.
                    toolsPanel.SelectedTab = lastIndex;

                    // left panel
                    if (currentDesigner.LeftPanel != null)
                    {
                        // The left column is emptied before adding, so it holds only the current
                        // designer's left panel; width 37 makes it visible.
                        LeftDockingCol.Children.Clear();
                        LeftPanelHolder.Width = new GridLength(37);
                        LeftDockingCol.Children.Add(currentDesigner.LeftPanel);
                    }
                    else
                    {
                        // Without a left panel the column is collapsed to width 0. Its children
                        // are not removed here.
                        LeftPanelHolder.Width = new GridLength(0);
                    }

                    // Menu tools
                    if (currentDesigner.MenuToolsPanel != null)
                    {
                        // Menu tools are replaced only when the designer provides some; otherwise
                        // whatever was there stays.
                        menuToolsPanel.Children.Clear();
                        menuToolsPanel.Children.Add(currentDesigner.MenuToolsPanel);
                    }
                }
            } // if

            // The first added tab also scrolls again once it is loaded, since the scroll below
            // needs it in the visual tree to measure its position.
            foreach(object item in e.AddedItems)
            {
                if (item is TabItem)
                {
                    (item as TabItem).Loaded += new RoutedEventHandler(tabItem_Loaded);
                    break;
                }
            }

            // Brings the selected tab header into view.
            ScrollToSelectedTab();
        }

        /// <summary>
        /// One-shot handler: scrolls once the tab is laid out and then detaches. Removing a new
        /// delegate works because delegates to the same target and method compare equal.
        /// </summary>
        private void tabItem_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollToSelectedTab();

            (sender as TabItem).Loaded -= new RoutedEventHandler(tabItem_Loaded);
        }

        /// <summary>
        /// Scrolls the tab strip so the selected header's left edge is at the left of the viewport.
        /// Example: a header 450 units from the start of the header panel scrolls to offset 450.
        /// Needs template parts named "scrollViewer" and "HeaderPanel"; without the scroll viewer
        /// nothing happens.
        /// </summary>
        private void ScrollToSelectedTab()
        {
            DependencyObject scrollViewer = tabWorkspaces.GetChildControl("scrollViewer");
            if (scrollViewer != null)
            {
                ScrollViewer scroller = scrollViewer as ScrollViewer;
                
                if(tabWorkspaces.SelectedItem!=null)
                {
                    GeneralTransform transform = (tabWorkspaces.SelectedItem as TabItem).TransformToAncestor(tabWorkspaces.GetChildControl("HeaderPanel") as Visual);
                    scroller.ScrollToHorizontalOffset(transform.Transform(new Point(0, 0)).X);
                }
            }
        }

        #endregion

        #region Project Tree

        /// <summary>
        /// Right-click focuses the clicked node, which also selects it, then rebuilds the context
        /// menu with one entry for each child type the selected item may contain. Child types
        /// without an ItemTitleAttribute get no entry.
        /// </summary>
        private void TreeViewItem_MouseRightButtonDown(object sender, MouseEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                // attention to bubbling, it's a good idea to focus an item when click its arrow
                // or when show its sub for child list.
                item.Focus();
                // Marking the event handled stops it bubbling to ancestor tree items.
                e.Handled = true;

                // Read after Focus, because focusing a TreeViewItem selects it, so SelectedItem is
                // the clicked node.
                ProjectItem element = tvProjectTree.SelectedItem as ProjectItem;

                MenuAvailableProjectItems.Clear();

                foreach (Type childType in ProjectItem.GetAvailableChildren(element.GetType(), element.Project, element.Project.GetType().Assembly))
                {
                    object[] arr = childType.GetCustomAttributes(false);
                    // Only the first ItemTitleAttribute is used for the entry's caption.
                    ItemTitleAttribute titleAttr = arr.Where(el => el is ItemTitleAttribute).FirstOrDefault() as ItemTitleAttribute;
                    if (titleAttr != null)
                    {
                        System.Windows.Controls.MenuItem mi = new System.Windows.Controls.MenuItem();
                        mi.Header = titleAttr.Title;
                        // The child type travels in Tag and is read back in mi_Click.
                        mi.Tag = childType;
                        // Its CanExecute turns the entry off under items that take no children.
                        mi.Command = UICommands.AddNewProjectItemContext;
                        // The command's CanExecute gates the entry, while Click does the actual
                        // work.
                        mi.Click += new RoutedEventHandler(mi_Click);

                        // add to root collection of project root
                        MenuAvailableProjectItems.Add(mi);
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking a selected item that has a designer class opens its designer in a new
        /// tab. The IsSelected check means only the selected item reacts to the bubbling
        /// double-click.
        /// </summary>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item.IsSelected)
            {
                ProjectItem element = tvProjectTree.SelectedItem as ProjectItem;
                if (element.DesignerClassType != null)
                {
                    object designer = element.GetDesignerInstance();
                    if (designer is Designer)
                    {
                        // The tab is keyed by the item's UniqueId and titled with its filename.
                        TabsService.AddTab(element.UniqueId, element.Filename, designer as Designer);
                    }

                    // Handled is set only for items with a designer, so other items keep their
                    // default double-click behaviour.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Asks for a name and type for the new child of the selected item, creates it, adds it
        /// under that node and marks the project as changed.
        /// </summary>
        private void mi_Click(object sender, RoutedEventArgs e)
        {
            ProjectItem element = tvProjectTree.SelectedItem as ProjectItem;
            // The menu item's Tag, set when the menu was built, gives the type offered first in
            // the dialog.
            AddProjectItem addProjectDlg = new AddProjectItem(element.Project, (e.Source as System.Windows.Controls.MenuItem).Tag as Type);
            addProjectDlg.Owner = this;
            if (addProjectDlg.ShowDialog() == true)
            {
                // The created item uses the type and name chosen in the dialog, which may differ
                // from the type the menu entry offered.
                ProjectItem newItem = element.CreateChildItem(addProjectDlg.SelectedType, addProjectDlg.ItemName, null) as ProjectItem;
                (tvProjectTree.SelectedItem as ProjectItem).Items.Add(newItem);
                // Marking the project changed is what makes HandleClosing ask to save before
                // closing.
                SavingService.SetDocumentToChangedTable(element.Project as ISaveableDocument);
            }
        }

        #endregion

        #region Window Events / Validation

        /// <summary>
        /// Sets up the docking areas, start-up layout, welcome tab and dialogs, then checks the
        /// licence and opens a command-line project. The dialog names registered here are the ones
        /// the save and open handlers look up.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // docker holders
            FloatersManager.LeftDockingArea = LeftDockingCol;
            // The floaters manager docks panels into these two columns, which
            // ProjectsFactory_ClosingProjects and the tab handler also change directly.
            FloatersManager.RightDockingArea = RightDockingCol;

            // panels
            FloatersManager.Panels = Panels;

            // The right column starts hidden and its splitter is disabled until a project opens.
            RightPanelHolder.Width = new GridLength(0);
            splitterRight.IsEnabled = false;

            // appMenu holder, to activate its toolbar
            AppMenuService.MenuInstance = appMenu;

            welcomeTab = new WelcomeTab();
            // The welcome tab uses Guid.Empty as its id; it has no project item behind it.
            TabsService.AddTab(Guid.Empty, "Welcome", welcomeTab);

            // These names must match the strings passed to DialogsService.ShowAsDialog in the save
            // and open handlers.
            DialogsService.RegisterDialog("SaveFileDialog", typeof(SaveFileDialog));
            DialogsService.RegisterDialog("FileOpenDialog", typeof(FileOpenDialog));
            DialogsService.RegisterDialog("BrowseFolder", typeof(BrowseFolderDialog));

            // validate licensing
            Rennorel.Licensing.License license = LicensingService.GetLicense();
            // Three identifiers are handled; any other value leaves the window as it is.
            if (license.Identifier == "trial")
            {
                // The overlay goes up first, so no error in what follows can leave it off.
                LicensingService.ShowTrialOverlay(this, license);

                // A FirstRun of DateTime.MinValue means the licence has never been signed, so this
                // run signs it.
                if (license.FirstRun == DateTime.MinValue)
                {
                    // write dates
                    LicensingService.SignLicense(license);
                }

                // If the clock reads earlier than the recorded last run, the trial is treated as
                // expired. Shutdown does not end this method, so the code below still runs.
                if (DateTime.Now < license.LastRun)
                {
                    MessagingService.ShowInfoMessage("Trial Expired!", MessageBoxButton.OK);
                    Application.Current.Shutdown();
                }
                else
                {
                    // Moving LastRun forward on each valid run is what lets a clock set back later
                    // be detected by the check above.
                    LicensingService.UpdateLastRun(license);
                }
            }
            else if (license.Identifier == "damaged")
            {
                MessagingService.ShowInfoMessage("Licensing info is damaged, the application now terminate.", MessageBoxButton.OK);
                // Shutdown is requested here, but the rest of this method still runs.
                Application.Current.Shutdown();
            }
            else if (license.Identifier == "licensed")
            {
                // A licensed copy shows the owner on the welcome tab and in the title bar.
                welcomeTab.panUnlicensed.Visibility = Visibility.Collapsed;
                welcomeTab.panLicensed.Visibility = Visibility.Visible;
                welcomeTab.txtLicensedTo.Text = license.Owner;

                this.Title = "Rennorel SketchIt (Licensed To " + license.Owner + ")";
            }

            // Both a null and an empty argument array skip project opening.
            if (args != null)
            {
                if (args.Any())
                {
                    // Only rooted paths count as projects, and only the first one is opened. This
                    // runs after the dialogs are registered, since opening may need them, and after
                    // the licence check, so a failed opening cannot skip it.
                    IEnumerable<string> projects = args.Where(i => System.IO.Path.IsPathRooted(i));
                    if (projects.Any())
                    {
                        // The command is executed with a null target, so it is routed from the
                        // focused element; the path is its parameter.
                        UICommands.OpenSpecificProject.Execute(projects.First(), null);
                    }
                }
            }

            // A 200 ms timer whose only action is to stop itself on the first tick.
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Threading.DispatcherTimer)sender).Stop();
        }

        /// <summary>
        /// While keyboardOff is set, OnPreviewKeyDown swallows every key press; LicenseValidated
        /// clears it.
        /// </summary>
        internal void TurnOffKeyboard()
        {
            keyboardOff = true;
        }

        /// <summary>
        /// Turns the keyboard back on and switches the welcome tab to the licensed view. It uses
        /// welcomeTab, so it must run after Window_Loaded.
        /// </summary>
        internal void LicenseValidated(Rennorel.Licensing.License license)
        {
            keyboardOff = false;

            // Swap welcome page
            welcomeTab.panLicensed.Visibility = Visibility.Visible;
            welcomeTab.txtLicensedTo.Text = license.Owner;
            welcomeTab.panUnlicensed.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shared by TurnOffKeyboard, LicenseValidated and OnPreviewKeyDown.
        /// </summary>
        bool keyboardOff;
        /// <summary>
        /// Marking PreviewKeyDown handled at the window stops later handlers along the route; when
        /// the flag is false the event passes on.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            e.Handled = keyboardOff;
        }

        /// <summary>
        /// Closing is cancelled only when HandleClosing returns false.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !HandleClosing();
        }

        /// <summary>
        /// Returns false only when the user picks Cancel on the save prompt. Yes runs the save-all
        /// handler and returns true; No, or nothing changed, returns true.
        /// </summary>
        private bool HandleClosing()
        {
            if (Rennorel.Runtime.IO.SavingService.IsSomethingChanged)
            {
                MessageBoxResult result = MessagingService.ShowQuestionMessage("Save changes?", MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    // The handler ignores its sender and arguments, so nulls are enough here.
                    SaveAllCommandBinding_Executed(null, null);

                    return true;
                }
                else if (result == MessageBoxResult.No)
                {
                    return true;
                }
            }
            return true;
        }

        #endregion

        #region Common

        /// <summary>
        /// Created in Window_Loaded; LicenseValidated and the licensed branch there change its
        /// panels.
        /// </summary>
        WelcomeTab welcomeTab;

        private void websitesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens the vendor's website with the shell's default handler.
            System.Diagnostics.Process.Start("http://www.sketch-vendor.example");
        }

        private void onlineTutsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens the online tutorials with the shell's default handler.
            System.Diagnostics.Process.Start("http://www.sketch-vendor.example/tutorials");
        }

        private void DeleteCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void DeleteCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shared CanExecute for commands that are available at all times.
        /// </summary>
        private void CommandBinding_AlwaysTrueCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Nothing happens unless pending changes are saved or discarded first; a Cancel keeps the
        /// current project.
        /// </summary>
        private void NewProjectCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!HandleClosing())
            {
                return;
            }

            NewProject newProjectDlg = new NewProject(singleProjectInterface);
            newProjectDlg.Owner = this;
            newProjectDlg.ShowDialog();
        }

        /// <summary>
        /// Projects are cleared only after HandleClosing allows it, which raises ClosingProjects
        /// and resets the window.
        /// </summary>
        private void CloseProjectCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (HandleClosing())
            {
                ProjectsFactory.ClearProjects();
            }
        }

        /// <summary>
        /// Enables project-dependent commands only while a project is open.
        /// </summary>
        private void ProjectIsOpenedCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProjectsFactory.IsAnyProjectOpened;
        }

        /// <summary>
        /// Enables the context menu entries only when a tree item is selected and it accepts
        /// children; with no selection the command is disabled.
        /// </summary>
        private void AddNewProjectItemContextCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ProjectItem element = tvProjectTree.SelectedItem as ProjectItem;
            if (element == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = element.ChildrenAllowed;
        }

        #endregion

        #region Commands of SaveAll

        /// <summary>
        /// Save All is available only while a project is open.
        /// </summary>
        private void SaveAllCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProjectsFactory.IsAnyProjectOpened;
        }
        /// <summary>
        /// First asks for a path for each document returned by GetYetUnsavedDocuments that has save
        /// metadata, then saves everything. A cancel on any dialog still lets the loop ask for the
        /// remaining documents, but skips the final SaveAll.
        /// </summary>
        private void SaveAllCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (MouseCursor mc = new MouseCursor(Cursors.Wait))
            {
                bool cancelClicked = false;

                foreach (ISaveableDocument docItem in SavingService.GetYetUnsavedDocuments())
                {
                    // find metadata
                    SaveableDocumentMetadataItem metadata = TypeMetadata.GetMetadata(docItem.GetType(), typeof(SaveableDocumentMetadataItem)) as SaveableDocumentMetadataItem;
                    if (metadata != null)
                    {
                        // The filter is built from SaveFormators in order, so the chosen filter
                        // index maps straight back into the same list. Example: with two
                        // formators, picking the second filter gives index 1 and SaveFormators[1].
                        DialogResult result = DialogsService.ShowAsDialog("SaveFileDialog", Rennorel.Runtime.IO.Formator.BuildFilterString(metadata.SaveFormators.ToArray()));
                        if (result.Result == true)
                        {
                            SavingService.Save(docItem, metadata.SaveFormators[result.ResultData.FormatorIndex], (string)result.ResultData.Path);
                        }
                        else
                        {
                            // user has clicked cancel, stop any furthur process.
                            cancelClicked = true;
                        }
                    }
                }

                // SaveAll runs only if no dialog was cancelled.
                if (!cancelClicked)
                {
                    SavingService.SaveAll();
                }
            }
        }

        #endregion

        #region Commands of SaveAs

        private void SaveAsCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProjectsFactory.IsAnyProjectOpened;
        }
        /// <summary>
        /// Saves the current project under a path picked by the user, even if it already has one,
        /// then saves everything else unless cancelled. Without save metadata no dialog appears and
        /// SaveAll runs directly.
        /// </summary>
        private void SaveAsCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (MouseCursor mc = new MouseCursor(Cursors.Wait))
            {
                // Only the current project is offered for Save As, not the other changed
                // documents.
                ISaveableDocument docItem = ProjectsFactory.CurrentProject as ISaveableDocument;
                bool cancelClicked = false;

                // find metadata
                SaveableDocumentMetadataItem metadata = TypeMetadata.GetMetadata(docItem.GetType(), typeof(SaveableDocumentMetadataItem)) as SaveableDocumentMetadataItem;
                if (metadata != null)
                {
                    DialogResult result = DialogsService.ShowAsDialog("SaveFileDialog", Rennorel.Runtime.IO.Formator.BuildFilterString(metadata.SaveFormators.ToArray()));
                    if (result.Result == true)
                    {
                        SavingService.Save(docItem, metadata.SaveFormators[result.ResultData.FormatorIndex], (string)result.ResultData.Path);
                    }
                    else
                    {
                        // user has clicked cancel, stop any furthur process.
                        cancelClicked = true;
                    }
                }

                if (!cancelClicked)
                {
                    SavingService.SaveAll();
                }
            }
        }

        #endregion

        #region Commands of OpenProject

        /// <summary>
        /// Gathers the load formators of every registered document type into one list so a single
        /// dialog covers all formats. Example: type A with two formators and type B with one give
        /// three filters, and index 2 picks B's formator.
        /// </summary>
        private void OpenProjectCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (MouseCursor mc = new MouseCursor(Cursors.Wait))
            {
                IEnumerable<SaveableDocumentMetadataItem> reg = Rennorel.Runtime.TypeMetadata.GetMetadataByType<SaveableDocumentMetadataItem>();
                // With no registered document types no dialog is shown.
                if (reg.Any())
                {
                    List<Formator> formators = new List<Formator>();
                    foreach (SaveableDocumentMetadataItem item in reg)
                    {
                        formators.AddRange(item.LoadFormators);
                    }

                    DialogResult result = DialogsService.ShowAsDialog("FileOpenDialog", Rennorel.Runtime.IO.Formator.BuildFilterString(formators.ToArray()));
                    if (result.Result == true)
                    {
                        // Open projects are cleared only after the user confirms a file, so
                        // cancelling keeps the current project.
                        ProjectsFactory.ClearProjects();

                        (formators[result.ResultData.FormatorIndex] as Formator).Load((string)result.ResultData.Path);
                    }
                }
            }
        }

        #endregion

        #region Commands of OpenSpecificProject

        /// <summary>
        /// The command is always enabled; the checks happen when it runs.
        /// </summary>
        private void OpenSpecificProjectCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the project at the path in the command parameter, picking the first load formator
        /// whose extension matches. Example: a path ending in ".proj" matches a formator with
        /// Extension "proj"; the comparison is case-sensitive. A missing file, no matching formator
        /// or a FileNotFoundException during loading offers to remove the path from the recent
        /// list; other exceptions are not caught here.
        /// </summary>
        private void OpenSpecificProjectCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            using (MouseCursor mc = new MouseCursor(Cursors.Wait))
            {
                string param = (string)e.Parameter;
                if (param == null)
                {
                    // A null parameter does nothing.
                    return;
                }

                if (!System.IO.File.Exists(param))
                {
                    // Checked before clearing projects, so a stale recent entry leaves the current
                    // project open.
                    ShowRemoveRecentDocumentsMessage(param);
                    return;
                }

                IEnumerable<SaveableDocumentMetadataItem> reg = Rennorel.Runtime.TypeMetadata.GetMetadataByType<SaveableDocumentMetadataItem>();
                if (reg.Any())
                {
                    List<Formator> formators = new List<Formator>();
                    foreach (SaveableDocumentMetadataItem item in reg)
                    {
                        formators.AddRange(item.LoadFormators);
                    }

                    if (param != string.Empty)
                    {
                        IEnumerable<Formator> myFormators = formators.Where(i => "." + i.Extension == System.IO.Path.GetExtension(param));
                        if (myFormators.Any())
                        {
                            // Current projects are cleared only once a matching formator exists.
                            ProjectsFactory.ClearProjects();
                            try
                            {
                                myFormators.First().Load(param);
                            }
                            catch (System.IO.FileNotFoundException)
                            {
                                ShowRemoveRecentDocumentsMessage(param);
                            }
                        }
                        else
                        {
                            ShowRemoveRecentDocumentsMessage(param);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offers to remove every recent-list entry with exactly this full path, and saves the list
        /// only when something was removed.
        /// </summary>
        private void ShowRemoveRecentDocumentsMessage(string param)
        {
            MessageBoxResult res = MessagingService.ShowErrorMessage("Rennorel SketchIt cannot open this project. Do you want to remove it from the recent projects list?", MessageBoxButton.YesNo);
            if (res == MessageBoxResult.Yes)
            {
                IEnumerable<RecentDocumentItem> itemsToRemove = RecentDocumentsService.RecentDocs.Where(i => i.FullPath == param);
                if (itemsToRemove.Any())
                {
                    // Copied with ToList first, because removing from RecentDocs while enumerating
                    // the lazy Where over it would break the enumeration.
                    foreach (RecentDocumentItem item in itemsToRemove.ToList())
                    {
                        RecentDocumentsService.RecentDocs.Remove(item);
                    }

                    RecentDocumentsService.SaveList();
                }
            }
        }

        #endregion
    }
}
