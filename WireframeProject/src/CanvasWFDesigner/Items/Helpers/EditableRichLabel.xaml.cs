/*
 * Provides a rich-text label that swaps between a read-only TextBlock named label and an editor,
 * driven by the IsInEditMode dependency property. Turning edit mode on copies the label into the
 * editor and selects all; turning it off copies the editor back and shows the label. Formatting
 * calls for font, size, color, bold, italic and underline target the editor selection in edit mode
 * and the whole label otherwise, either through GetSelectionBasedOnMode or by walking
 * label.Inlines. The Selected* and IsSelection* values are read back from the text and published
 * through PropertyChanged so bound controls follow the caret, using private setters that store
 * values without reapplying them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Linq;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Interaction logic for EditableRichLabel.xaml
    /// </summary>
    public partial class EditableRichLabel : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Seeds the Selected* values from the whole editor document after InitializeComponent.
        /// SelectedFont goes through its public setter, so outside edit mode the family is also
        /// applied to the label text. If creating the family throws, the document's current family
        /// is used instead. Size and color are read the same way and are likewise applied to the
        /// label.
        /// </summary>
        public EditableRichLabel()
        {
            InitializeComponent();

            var range = new TextRange(editor.Document.ContentStart, editor.Document.ContentEnd);
            try
            {
                SelectedFont = new FontFamily("Comic Sans MS");
            }
            catch
            {
                SelectedFont = range.GetPropertyValue(TextElement.FontFamilyProperty) as FontFamily;
            }
            SelectedFontSize = (double)range.GetPropertyValue(TextElement.FontSizeProperty);
            SelectedFontColor = (Brush)range.GetPropertyValue(TextElement.ForegroundProperty);
            this.Foreground = Brushes.Black;
            ApplyJustOnWholeControlMode = false;
        }

        #region public methods

        /// <summary>
        /// When true, edit-mode formatting ignores the caret selection and applies to the entire
        /// editor document; see GetSelectionBasedOnMode.
        /// </summary>
        public bool ApplyJustOnWholeControlMode { get; set; }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
       
        /// <summary>
        /// Defaults to false, so a new control starts by showing the read-only label; changes are
        /// routed to OnIsInEditModeChanged.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
                   DependencyProperty.Register(
                                "IsInEditMode",
                                typeof(bool),
                                typeof(EditableRichLabel),
                                new UIPropertyMetadata(false, OnIsInEditModeChanged));

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            "TextAlignment", typeof (TextAlignment), typeof (EditableRichLabel), new UIPropertyMetadata(TextAlignment.Left));
        
        /// <summary>
        /// WPF invokes this only when the value actually changes, so ShowEditor or ShowLabel runs
        /// once per switch; the as-cast ignores any sender that is not this control type.
        /// </summary>
        static void OnIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var control = sender as EditableRichLabel;
            if (control != null)
            {
                if ((bool)args.NewValue)
                    control.ShowEditor();
                else
                    control.ShowLabel();
            }
        }

        /// <summary>
        /// Copies the edited content into the label before swapping visibility. It then reads the
        /// label's formatting back into the Selected* values through the internal setters, which
        /// store and notify without writing anything onto the text.
        /// </summary>
        internal void ShowLabel()
        {
            editor.ToTextBlock(label);

            this.editor.Visibility = Visibility.Collapsed;
            this.label.Visibility = Visibility.Visible;

            var tr = new TextRange(label.ContentStart, label.ContentEnd);
            var fontCurr = tr.GetPropertyValue(TextBlock.FontFamilyProperty);
            // UnsetValue means the range holds mixed values, for example two runs in different
            // fonts, so the font is reported as null rather than guessed. Size does the same
            // below, while color falls back to black.
            if (fontCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontInternal(null);
            }
            else
            {
                this.SetSelectedFontInternal(fontCurr as FontFamily);
            }
            var fontSizeCurr = tr.GetPropertyValue(TextBlock.FontSizeProperty);
            if (fontSizeCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontSizeInternal(null);
            }
            else
            {
                this.SetSelectedFontSizeInternal((double) fontSizeCurr);
            }
            var fontColorCurr = tr.GetPropertyValue(TextBlock.ForegroundProperty);
            if (fontColorCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontColorInternal(Brushes.Black);
            }
            else
            {
                this.SetSelectedFontColorInternal((Brush) fontColorCurr);
            }
        }

        private void ShowEditor()
        {
            // The editor is made visible before it is loaded and focused, because an element that
            // is not visible cannot take keyboard focus.
            this.editor.Visibility = Visibility.Visible;

            editor.FromTextBlock(label);

            // Hidden rather than Collapsed, so the label keeps its layout slot while the editor is
            // shown.
            this.label.Visibility = Visibility.Hidden;
            this.editor.Focus();
            // Selecting everything means the first formatting command after entering edit mode
            // hits the whole text.
            editor.SelectAll();
        }

        /// <summary>
        /// True only when the whole range is bold. A mixed selection yields UnsetValue, which is
        /// not a FontWeight, so it reports false. Outside edit mode the range is the whole label.
        /// </summary>
        public bool IsSelectionBold
        {
            get
            {
                var propertyVal = GetCurrentSelection().GetPropertyValue(TextElement.FontWeightProperty);

                return propertyVal is FontWeight && (FontWeight)propertyVal == FontWeights.Bold;
            }
        }

        public bool IsSelectionItalic
        {
            get
            {
                var propertyVal = GetCurrentSelection().GetPropertyValue(TextElement.FontStyleProperty);

                return propertyVal is FontStyle && (FontStyle)propertyVal == FontStyles.Italic;
            }
        }

        public bool IsSelectionUnderline
        {
            get
            {
                var propertyVal = GetCurrentSelection().GetPropertyValue(Inline.TextDecorationsProperty);

                if (propertyVal is TextDecorationCollection)
                {
                    var result = propertyVal as TextDecorationCollection;

                    // Only the first decoration is inspected, so a collection whose first entry is
                    // a strikethrough reports false even if an underline follows.
                    if (result.Any() && result[0].Location == TextDecorationLocation.Underline)
                        return true;
                }

                return false;
            }
        }

        private FontFamily selectedFont;
        /// <summary>
        /// The setter applies the family to the text first, then stores and announces it. A null
        /// value is stored but not applied, because SetSelectionFont returns early.
        /// </summary>
        public FontFamily SelectedFont
        {
            get { return selectedFont; }
            set
            {
                SetSelectionFont(value);
                selectedFont = value;
                OnPropertyChanged("SelectedFont");
            }
        }

        /// <summary>
        /// Used when formatting is read back from the text, so bound controls update without the
        /// value being written onto the text again.
        /// </summary>
        private void SetSelectedFontInternal(FontFamily font)
        {
            selectedFont = font;
            OnPropertyChanged("SelectedFont");
        }

        protected void SetSelectionFont(FontFamily font)
        {
            if (font == null)
                return;
           
            // In edit mode the target is the caret selection, or the whole document when
            // ApplyJustOnWholeControlMode is set; otherwise every character of the label is
            // reformatted.
            if (IsInEditMode)
            {
                GetSelectionBasedOnMode().ApplyPropertyValue(TextElement.FontFamilyProperty, font);
            }
            else
            {
                var tr = new TextRange(label.ContentStart, label.ContentEnd);
                tr.ApplyPropertyValue(TextElement.FontFamilyProperty, font);
            }
        }

        private double? selectedFontSize;
        /// <summary>
        /// Same apply-then-store pattern as SelectedFont; null stands for a mixed or unknown size
        /// and leaves the text untouched.
        /// </summary>
        public double? SelectedFontSize
        {
            get { return selectedFontSize; }
            set
            {
                SetSelectedFontSize(value);
                selectedFontSize = value;
                OnPropertyChanged("SelectedFontSize");
            }
        }

        private Brush selectedFontColor;
        /// <summary>
        /// Same apply-then-store pattern; a null brush is stored but not applied.
        /// </summary>
        public Brush SelectedFontColor
        {
            get { return selectedFontColor; }
            set
            {
                SetSelectedFontColor(value);
                selectedFontColor = value;
                OnPropertyChanged("SelectedFontColor");
            }
        }

        protected void SetSelectedFontColor(Brush brush)
        {
            if (brush == null)
                return;

            if (IsInEditMode)
            {
                GetSelectionBasedOnMode().ApplyPropertyValue(TextElement.ForegroundProperty, brush);
            }
            else
            {
                var tr = new TextRange(label.ContentStart, label.ContentEnd);
                tr.ApplyPropertyValue(TextElement.ForegroundProperty, brush);
            }
        }

        protected void SetSelectedFontSize(double? size)
        {
            if (size == null)
                return;

            if (IsInEditMode)
            {
                // The nullable is boxed as its double value here, because size was checked for
                // null above.
                GetSelectionBasedOnMode().ApplyPropertyValue(TextElement.FontSizeProperty, size);
            }
            else
            {
                var tr = new TextRange(label.ContentStart, label.ContentEnd);
                tr.ApplyPropertyValue(TextElement.FontSizeProperty, size);
            }
        }

        private void SetSelectedFontColorInternal(Brush brush)
        {
            this.selectedFontColor = brush;
            OnPropertyChanged("SelectedFontColor");
        }

        private void SetSelectedFontSizeInternal(double? size)
        {
            this.selectedFontSize = size;
            OnPropertyChanged("SelectedFontSize");
        }

        /// <summary>
        /// In edit mode this bolds the current selection; otherwise it sets the weight on every
        /// top-level inline of the label.
        /// </summary>
        public void SetSelectionBold(bool val)
        {
            if (IsInEditMode)
                ToggleSelectionBold(GetCurrentSelection(), val);
            else
                ToggleFullCtrlBold(val);
        }

        /// <summary>
        /// Outside edit mode the current selection is the whole label, so the variable is given the
        /// position after the last character. In edit mode the selected text is cleared first and
        /// the variable is given the position where that text started, so it replaces the
        /// selection.
        /// </summary>
        public void InsertVariable(String name, String defaultValue)
        {
            if (!IsInEditMode)
            {
                new VariableInline(name, defaultValue, GetCurrentSelection().End);
            }
            else
            {
                GetCurrentSelection().Text = string.Empty;
                new VariableInline(name, defaultValue, GetCurrentSelection().Start);
            }
        }

        #endregion public methods

        #region internal methods
        internal TextRange GetCurrentSelection()
        {
            return GetSelectionBasedOnMode();
        }

        internal TextBlock GetFullCtrl()
        {
            return this.label;
        }

        /// <summary>
        /// Raises IsSelectionBold so bindings re-read the getter, which then reflects the newly
        /// applied weight.
        /// </summary>
        internal void ToggleSelectionBold(TextRange selection, bool val)
        {
            if (val)
                selection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
            else
                selection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Normal);

            OnPropertyChanged("IsSelectionBold");
        }
        #endregion internal methods

        #region private methods

        /// <summary>
        /// Assigns the weight directly on each inline rather than through a TextRange, so only the
        /// inlines in label.Inlines are touched.
        /// </summary>
        internal void ToggleFullCtrlBold(bool val)
        {
            if (val)
            {
                foreach (var inline in label.Inlines)
                {
                    inline.FontWeight = FontWeights.Bold;
                }
            }
            else
            {
                foreach (var inline in label.Inlines)
                {
                    inline.FontWeight = FontWeights.Normal;
                }
            }

            OnPropertyChanged("IsSelectionBold");
        }

        /// <summary>
        /// Same split as SetSelectionBold, written inline: edit mode formats the selection range,
        /// and view mode rewrites FontStyle on each label inline.
        /// </summary>
        public void SetSelectionItalic(bool val)
        {
            if (IsInEditMode)
            {
                if (val)
                    GetSelectionBasedOnMode().ApplyPropertyValue(TextElement.FontStyleProperty, FontStyles.Italic);
                else
                    GetSelectionBasedOnMode().ApplyPropertyValue(TextElement.FontStyleProperty, FontStyles.Normal);
            }
            else
            {
                if (val)
                {
                    foreach (var inline in label.Inlines)
                    {
                        inline.FontStyle = FontStyles.Italic;
                    }
                }
                else
                {
                    foreach (var inline in label.Inlines)
                    {
                        inline.FontStyle = FontStyles.Normal;
                    }
                }
            }

            OnPropertyChanged("IsSelectionItalic");
        }

        /// <summary>
        /// Passing null removes all decorations, not just the underline, both on the selection and
        /// on each label inline.
        /// </summary>
        public void SetSelectionUnderline(bool val)
        {
            if (IsInEditMode)
            {
                if (val)
                    GetSelectionBasedOnMode().ApplyPropertyValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
                else
                    GetSelectionBasedOnMode().ApplyPropertyValue(Inline.TextDecorationsProperty, null);
            }
            else
            {
                if (val)
                {
                    foreach (var inline in label.Inlines)
                    {
                        inline.TextDecorations = TextDecorations.Underline;
                    }
                }
                else
                {
                    foreach (var inline in label.Inlines)
                    {
                        inline.TextDecorations = null;
                    }
                }
            }

            OnPropertyChanged("IsSelectionUnderline");
        }

        /// <summary>
        /// Picks the range that formatting commands act on; the result depends on IsInEditMode
        /// first and ApplyJustOnWholeControlMode second.
        /// </summary>
        private TextRange GetSelectionBasedOnMode()
        {
            if (IsInEditMode)
            {
                if (ApplyJustOnWholeControlMode)
                {
                    return new TextRange(this.editor.Document.ContentStart, this.editor.Document.ContentEnd);
                }
                
                // A fresh range is built from the selection bounds. When it is empty, at a bare
                // caret, the live editor.Selection is returned instead: applying a property to the
                // selection at a caret sets the formatting for text typed next, whereas a detached
                // empty range has no text to change.
                var result = new TextRange(this.editor.Selection.Start, this.editor.Selection.End);
                if (result.IsEmpty)
                    return editor.Selection;

                return result;
            }

            // Outside edit mode the whole label is the target, and ApplyJustOnWholeControlMode has
            // no effect.
            return new TextRange(this.label.ContentStart, this.label.ContentEnd);
        }

        /// <summary>
        /// Keeps the Selected* values in step with the caret. Each property of the new selection is
        /// read, and UnsetValue (mixed values) maps to null for font and size and to black for
        /// color. The internal setters avoid writing these values back. The three IsSelection*
        /// getters are computed on demand, so only change notifications are raised for them.
        /// </summary>
        private void editor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var fontCurr = editor.Selection.GetPropertyValue(TextElement.FontFamilyProperty);
            if (fontCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontInternal(null);
            }
            else
            {
                this.SetSelectedFontInternal((FontFamily)fontCurr);
            }
            var fontColorCurr = editor.Selection.GetPropertyValue(TextElement.ForegroundProperty);
            if (fontColorCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontColorInternal(Brushes.Black);
            }
            else
            {
                this.SetSelectedFontColorInternal((Brush)fontColorCurr);
            }
            var fontSizeCurr = editor.Selection.GetPropertyValue(TextElement.FontSizeProperty);
            if (fontSizeCurr == DependencyProperty.UnsetValue)
            {
                this.SetSelectedFontSizeInternal(null);
            }
            else
            {
                this.SetSelectedFontSizeInternal((double)fontSizeCurr);
            }
            
            OnPropertyChanged("IsSelectionBold");
            OnPropertyChanged("IsSelectionItalic");
            OnPropertyChanged("IsSelectionUnderline");
        }

      

        #endregion private methods

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised both for stored properties and for the computed IsSelection* getters; with no
        /// subscribers it does nothing.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged implementation

       #region public properties

        /// <summary>
        /// Gets or sets the text within the Editable Label.
        /// </summary>
        public string TextContent
        {
            get
            {
                // Returns only the label's plain text, so edits still in the editor are not
                // included until ShowLabel copies them back.
                var range = new TextRange(label.ContentStart, label.ContentEnd);
                return range.Text;
            }
            set
            {
                // Setting Text on the full range puts the new plain text in place of all existing
                // content.
                var range = new TextRange(label.ContentStart, label.ContentEnd);
                range.Text = value;
            }
        }

        /// <summary>
        /// Gets the Flow Content within the Editable Label.
        /// </summary>
        public InlineCollection FlowContent
        {
            // Returns the label's live collection, so changes made through it alter the label
            // directly.
            get { return label.Inlines; }
        }
        #endregion

        

        private void BoldCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggles from the current state. For a mixed selection IsSelectionBold is false, so
            // the command makes all of the selection bold rather than clearing bold.
            SetSelectionBold(!IsSelectionBold);
        }

		private void ItalicCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
			// Same toggle rule: a selection that is only partly italic becomes fully italic.
			SetSelectionItalic(!IsSelectionItalic);
        }

        private void UnderlineCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
			// Same toggle rule; when underline is turned off, all decorations on the range are
			// removed.
			SetSelectionUnderline(!IsSelectionUnderline);
        }
    }
}
