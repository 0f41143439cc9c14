/*
 * Implements the floating tool panel that an adorner shows over a sketch item, with font family,
 * size and colour pickers, text alignment tools and a global-variable drop-down. The constructor
 * shows or hides each tool group from the configuration and binds the panel to the configured
 * text-tools target. Font changes are sent through the shared UICommands and then hand focus back
 * to a rich label's editor. Dragging the mover grid moves the whole adorner. Adding or removing a
 * variable edits the project's GlobalVariables collection and marks the project as changed for
 * saving.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.PropertyGrid.Editors;
using Rennorel.Runtime.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel
{
	public partial class QuickPanelContainer : UserControl
    {
        QuickPanelAdorner parentAdorner;
        CanvasWFDesigner designer;
        SketchItemBase item;
        QuickPanelConfiguration config;
        /// <summary>
        /// Cursor offset inside the mover grid when a drag starts; subtracting it keeps the grabbed
        /// spot under the cursor.
        /// </summary>
        Point clickedPoint;
        public SketchItemBase Item { get { return item; } }
        /// <summary>
        /// Built once in the static constructor and shared by every panel instance, sorted by each
        /// family's string form.
        /// </summary>
        static List<FontFamily> fonts;
        public static List<FontFamily> AvailableFonts { get { return fonts; } }
        static QuickPanelContainer()
        {
            fonts = Fonts.SystemFontFamilies.OrderBy(i=>i.ToString()).ToList();
        }
        public QuickPanelContainer(QuickPanelAdorner parentAdorner, QuickPanelConfiguration config, CanvasWFDesigner designer, SketchItemBase obj)
        {
            InitializeComponent();
            this.item = obj;
            this.designer = designer;
            this.parentAdorner = parentAdorner;
            this.config = config;

            fontTools.Visibility = config.ShowTextTools ? Visibility.Visible : Visibility.Collapsed;
            textAlignTools.Visibility = config.ShowTextAlignTools ? Visibility.Visible : Visibility.Collapsed;
            insertVariable.Visibility = config.CanInsertVariables ? Visibility.Visible : Visibility.Collapsed;

            if (config.CanInsertVariables)
            {
                // The variable drop-down lists the project's own collection, so adds and removes
                // made below show up in it.
                insertVariable.DataContext = (designer.OwnerProjectItem.Project as WebWireframeProject).GlobalVariables;
            }

            List<int> sizes = new List<int>{8,9,10,11,12,14,16,18,20,22,24,26,28,36,48,72};
            foreach (var cursize in sizes)
            {
                fontSize.Items.Add(cursize);
            }


            // Unqualified bindings on the panel resolve against the text-tools target, not against
            // the sketch item.
            this.DataContext = config.TextToolsTarget;
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The first move with the button down captures the mouse and records the grab
                // offset; later moves reuse that offset until capture is released.
                if (!moverGrid.IsMouseCaptured)
                {
                    moverGrid.CaptureMouse();
                    clickedPoint = e.GetPosition(moverGrid);
                }

                var newPos = e.GetPosition(parentAdorner.AdornedElement);
                // Example: grabbed at (10,5) inside the grid with the cursor at (200,100) over the
                // adorned element, the adorner moves to (190,95).
                parentAdorner.SetPosition(newPos.X - clickedPoint.X, newPos.Y - clickedPoint.Y);
            }
        }

        private void moverGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (moverGrid.IsMouseCaptured)
            {
                // Releasing capture lets the next drag record a fresh grab offset.
                moverGrid.ReleaseMouseCapture();
            }
        }


        private void Popup_Opened(object sender, EventArgs e)
        {
            var popup = sender as Popup;

            if (sender != null)
            {
                var editor = popup.Child as BrushEditorPopup;
                if (editor != null)
                {
                    // Pulls the current brush from the binding source into the editor before it
                    // resets, so it opens on the target's present colour.
                    BindingOperations.GetBindingExpressionBase(editor, BrushEditorPopup.SelectedBrushProperty).UpdateTarget();
                    editor.ForceReset();
                }
                else
                {
                    throw new NullReferenceException("Brush Editor Template not found... code changed?");
                }
            }
        }

        private void BrushEditorPopup_SelectedBrushChanged(System.Windows.Media.Brush newBrush)
        {
            // Each colour picked in the brush editor is applied at once through the shared
            // font-colour command.
            UICommands.SetItemFontColor.Execute(newBrush, null);
        }

        /// <summary>
        /// Change font on text selection.
        /// </summary>
        private void fontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips selection changes raised before the control is loaded, so filling or binding
            // the combo box does not apply a font.
            if (!this.IsLoaded)
                return;

            UICommands.SetItemFontFamily.Execute(fontFamily.SelectedValue, null);
            // Gives focus back to the rich label's editor so the user's text selection stays
            // active for the next edit.
            if (config.TextToolsTarget is EditableRichLabel)
            { (config.TextToolsTarget as EditableRichLabel).editor.Focus(); }
        }

        /// <summary>
        /// Change font size on text selection.
        /// </summary>
        private void fontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
                return;

            // Applies the chosen size from the preset list filled in the constructor.
            UICommands.SetItemFontSize.Execute(fontSize.SelectedValue, null);
            if (config.TextToolsTarget is EditableRichLabel)
            { (config.TextToolsTarget as EditableRichLabel).editor.Focus(); }
        }

        private void addVariableButton_Click(object sender, RoutedEventArgs e)
        {
            // Both text boxes live inside the combo box template and are found by name; if either
            // is missing, the click does nothing.
            var txtNewVariable = insertVariable.Template.FindName("txtNewVariable", insertVariable) as TextBox;
            var txtNewVariableValue = insertVariable.Template.FindName("txtNewVariableValue", insertVariable) as TextBox;

            if (txtNewVariable!=null && txtNewVariableValue!=null)
            {
                // The name must contain a word character and the value a non-whitespace one.
                // Otherwise nothing is added and the drop-down is reopened so the user can keep
                // typing.
                if (Regex.IsMatch(txtNewVariable.Text, @"\w") && !String.IsNullOrWhiteSpace(txtNewVariable.Text) &&
                    !String.IsNullOrEmpty(txtNewVariableValue.Text) && !String.IsNullOrWhiteSpace(txtNewVariableValue.Text))
                {
                    // Strips every non-word character (spaces, punctuation), so "my var!" becomes
                    // "myvar".
                    string varName = Regex.Replace(txtNewVariable.Text.Trim(), @"\W*", string.Empty);
                    // The name is already stripped to word characters, while the value is stored
                    // as typed.
                    var newVar = new GlobalVariable(varName, txtNewVariableValue.Text);
                    (designer.OwnerProjectItem.Project as WebWireframeProject).GlobalVariables.Add(newVar);
                    SavingService.SetDocumentToChangedTable(designer.OwnerProjectItem.Project as ISaveableDocument);
                    // After it is stored and the project is marked changed, the new variable is
                    // inserted into the text right away.
                    UICommands.InsertVariable.Execute(newVar, null);

                    // Cleared only on success, so invalid input stays in place for correction.
                    txtNewVariable.Text = String.Empty;
                    txtNewVariableValue.Text = String.Empty;
                }
                else
                {
                    insertVariable.IsDropDownOpen = true;
                }
            }
        }

        private void removeVariableButton_Click(object sender, RoutedEventArgs e)
        {
            var bs = sender as Button;

            // Each remove button carries its variable in Tag; a button without one changes
            // nothing.
            if (bs!=null && bs.Tag is GlobalVariable)
            {
                var val = bs.Tag as GlobalVariable;
                (designer.OwnerProjectItem.Project as WebWireframeProject).GlobalVariables.Remove(val);
                SavingService.SetDocumentToChangedTable(designer.OwnerProjectItem.Project as ISaveableDocument);
            }
            // Reopens the drop-down whether or not anything was removed, so the list stays
            // visible.
            insertVariable.IsDropDownOpen = true;
        }

        private void listBoxItem_DoubleClick(object sender, EventArgs e)
        {
            var lb = sender as ListBoxItem;

            if (lb != null && lb.Content is GlobalVariable)
            {
                // Double-clicking an existing variable inserts it through the same command used
                // for a newly added one.
                UICommands.InsertVariable.Execute(lb.Content as GlobalVariable, null);
            }
        }

	}
}
