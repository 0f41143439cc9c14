/*
 * Lets the user see, apply, create and delete styles for items in the current designer. The
 * constructor binds the combo box to a "(no style)" placeholder followed by the project's styles.
 * The ItemToShow setter moves the combo box to the style of the current selection, and Apply
 * writes the combo box choice back through SetObjectStyle to the selected objects or to the page
 * item. The combo box index is the state they share: 0 means no style and -1 means the selected
 * items have different styles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime;
using System.Windows.Media.Animation;
using Rennorel.Projects.Designers;
using Rennorel.Runtime.IO;
using Style = Rennorel.Projects.Wireframe.Proj.Style;

namespace Rennorel.Projects.Wireframe.Panels
{
    /// <summary>
    /// Interaction logic for StylingPart.xaml
    /// </summary>
    internal partial class StylingPart : UserControl
    {
        /// <summary>
        /// Runs once for the type, before any panel exists, so "CreateStyle" is registered before
        /// the create button can open it.
        /// </summary>
        static StylingPart()
        {
            DialogsService.RegisterDialog("CreateStyle", typeof(CreateStyleDialog));
        }

        public StylingPart(WebWireframeProject project)
        {
            InitializeComponent();
            // Styles are listed in project order after index 0, which stands for "no style":
            // selecting it clears an object's style.
            CompositeCollection styles = new CompositeCollection();
            // The placeholder is not part of project.Styles and is never assigned to an object,
            // because SetObjectStyle maps index 0 to null.
            styles.Add(new Style() { Name = "(no style)" });
            styles.Add(new CollectionContainer() { Collection = project.Styles });
            this.DataContext = styles;
            // Starts on "no style" until an item is shown.
            cbStyles.SelectedIndex = 0;
        }

        /// <summary>
        /// Write-only. Values that are neither a list of items nor an IStylable leave the combo box
        /// as it was.
        /// </summary>
        public object ItemToShow
        {
            set
            {
                if (value is List<SketchItemBase>)
                {
                    List<SketchItemBase> sketchObjects = value as List<SketchItemBase>;
                    Style commonStyle = null;
                    bool allTheSame = true;

                    // A mixed selection shows the shared style; if any item differs, the selection
                    // is cleared to -1.
                    if (sketchObjects != null)
                    {
                        // An empty list leaves commonStyle null and allTheSame true, so the combo
                        // box falls to index 0.
                        if (sketchObjects.Count > 0)
                        {
                            commonStyle = sketchObjects[0].ObjectStyle;
                        }
                        
                        IStylable stylable;
                        // Styles are compared by reference, and the first item is compared with
                        // itself. For example, with styles A, A, B the loop breaks at the third
                        // item and the index becomes -1.
                        foreach (SketchItemBase item in sketchObjects)
                        {
                            stylable = item;
                            if (stylable.ObjectStyle == commonStyle)
                            {
                                commonStyle = stylable.ObjectStyle;
                            }
                            else
                            {
                                allTheSame = false;
                                break;
                            }
                        }
                        if (allTheSame && commonStyle != null)
                        {
                            cbStyles.SelectedValue = commonStyle;
                        }
                        else if (allTheSame && commonStyle == null)
                        {
                            // If all items have no style, the "no style" entry at index 0 is
                            // shown.
                            cbStyles.SelectedIndex = 0;
                        }
                        else cbStyles.SelectedIndex = -1;
                    }
                    
                }

                else if (value is IStylable)
                {   
                    // A single stylable object selects its own style, or index 0 when it has none.
                    if((value as IStylable).ObjectStyle == null)
                    {
                        cbStyles.SelectedIndex = 0;
                    }
                    else cbStyles.SelectedValue = (value as IStylable).ObjectStyle;
                }
            }            
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btnCreateStyleFromSelected_Click(object sender, RoutedEventArgs e)
        {
            // Throws if no designer is current, because Designer.Current is used without a null
            // check.
            WebWireframeProject currentProject = Designer.Current.OwnerProjectItem.Project as WebWireframeProject;
            
            if(currentProject != null)
            {
                // The property grid's current item is passed to the dialog as the object to build
                // the style from.
                DialogsService.ShowAsDialog("CreateStyle", currentProject.PropertyGrid.Item);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The "no style" entry cannot be deleted.
            if (cbStyles.SelectedIndex > 0)
            {
                // Deletion runs through the undo service, so it can be undone. The combo box then
                // returns to "no style" because the deleted entry should no longer be selected.
                UndoRedoService.GetService().Execute(new DeleteStyleItemCommand(cbStyles.SelectedItem as Style));
                cbStyles.SelectedIndex = 0;
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // With objects selected the style goes on each one; otherwise it goes on the page item
            // itself, then the property grid reloads to show it.
            CanvasWFDesigner.CanvasWFDesigner designer = Designer.Current as CanvasWFDesigner.CanvasWFDesigner;
            if (designer != null)
            {
                // SelectedObjects is cast to SketchItemBase item by item, and each item goes
                // through SetObjectStyle.
                if (designer.IsObjectSelected)
                {
                    foreach (SketchItemBase sketchItem in designer.SelectedObjects)
                    {
                        SetObjectStyle(sketchItem);
                    }
                }
                else if (designer.OwnerProjectItem is WFItem)
                {
                    SetObjectStyle(designer.OwnerProjectItem as WFItem);
                }
                (designer.OwnerProjectItem.Project as WebWireframeProject).PropertyGrid.ForceReload();
            }             
        }

        /// <summary>
        /// A null object throws InvalidOperationException.
        /// </summary>
        private void SetObjectStyle(IStylable stylableObj)
        {
            // With index -1, SelectedItem is null, so the else branch also clears the style.
            if (stylableObj != null)
            {
                // Index 0 clears the style rather than assigning the first entry as a style.
                if (cbStyles.SelectedIndex == 0)
                {
                    stylableObj.ObjectStyle = null;
                }
                else stylableObj.ObjectStyle = cbStyles.SelectedItem as Style;

                // Marks the project changed once for each styled object.
                SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
            }
            else throw new InvalidOperationException("Trying to set a style to a nonstylable item");
        }
    }
}
