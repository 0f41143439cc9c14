/*
 * Provides a text control that switches between a read-only TextBlock (label) and a TextBox
 * (editor) when the IsInEditMode dependency property changes. Each switch copies font, size,
 * stretch, style, weight, colour, decorations and text from the control being left to the one
 * being shown. The formatting setters and the bold, italic and underline command handlers act on
 * whichever control is active, then update the matching property and raise PropertyChanged. When
 * editing ends, the Selected* values and the bold, italic and underline flags are recomputed from
 * the label through private setters that only store and notify. InitializeComponent must run
 * before any member touches label or editor.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    public partial class EditableTextBlock 
        : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty AcceptReturnProperty =
            DependencyProperty.Register("AcceptReturn", typeof(bool), typeof(EditableTextBlock), new UIPropertyMetadata(false));

        /// <summary>
        /// The change callback shows the editor on true and the label on false, so setting this
        /// property is how the control switches modes.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock), new UIPropertyMetadata(false, OnIsInEditModeChanged));

        /// <summary>
        /// Cached formatting state for bindings; after ShowLabel the font and size can be null when
        /// the label's content mixes values.
        /// </summary>
        private bool isSelectionBold;
        private bool isSelectionItalic;
        private bool isSelectionUnderline;
        private FontFamily selectedFont;
        private double? selectedFontSize;
        private Brush selectedFontColor;

        public EditableTextBlock()
        {
            InitializeComponent();

            // IsInEditMode is still false here, so the SelectedFont setter applies this font to
            // the label; if creating the family throws, the editor's current font is used instead.
            try
            {
                SelectedFont = new FontFamily("Comic Sans MS");
            }
            catch
            {
                SelectedFont = this.editor.FontFamily;
            }
            // Size and colour start from the editor's defaults and, as with the font, are applied
            // to the label.
            SelectedFontSize = this.editor.FontSize;
            SelectedFontColor = this.editor.Foreground;

            // Sets the UserControl's own Foreground, not a property of the label or the editor.
            this.Foreground = System.Windows.Media.Brushes.Black;

        }


        public bool AcceptReturn
        {
            get { return (bool)GetValue(AcceptReturnProperty); }
            set { SetValue(AcceptReturnProperty, value); }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        private static void OnIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // A sender that is not an EditableTextBlock is ignored.
            EditableTextBlock etb = sender as EditableTextBlock;

            if (etb != null)
            {
                if ((bool)args.NewValue)
                {
                    etb.ShowEditor();
                }
                else
                {
                    etb.ShowLabel();
                }
            }
        }

        /// <summary>
        /// Runs when edit mode ends. The copy must come first because every value computed below is
        /// read from the label.
        /// </summary>
        internal void ShowLabel()
        {
            // copy editing state (fonts, colour, decorations and text)
            CopyFormattingFromEditingMode(editor, label);

            // change visibility
            editor.Visibility = Visibility.Collapsed;
            label.Visibility = Visibility.Visible;

            // check if whole control is now bold or italic and underlined states and set the state accordingly
            IsSelectionBold = (label.FontWeight == FontWeights.Bold ? true : false);
            IsSelectionItalic = (label.FontStyle == FontStyles.Italic ? true : false);
            IsSelectionUnderline = (label.TextDecorations == TextDecorations.Underline ? true : false);

            // Set the Whole Selection properties
            TextRange tr = new TextRange(label.ContentStart, label.ContentEnd);
            // SelectedFont
            Object eval = tr.GetPropertyValue(TextElement.FontFamilyProperty);
            if (eval == DependencyProperty.UnsetValue)
            {
                // The internal setters only store and notify; the public setters would apply the
                // value to the label again.
                SetSelectedFontInternal(null);
            }
            else
            {
                SetSelectedFontInternal(eval as FontFamily);
            }
            // SelectedFontSize
            eval = tr.GetPropertyValue(TextElement.FontSizeProperty);
            if (eval == DependencyProperty.UnsetValue)
            {
                SetSelectedFontSizeInternal(null);
            }
            else
            {
                SetSelectedFontSizeInternal((double)eval);
            }
            // SelectedFontColor
            eval = tr.GetPropertyValue(TextElement.ForegroundProperty);
            if (eval == DependencyProperty.UnsetValue)
            {
                // Mixed colours fall back to black rather than null, unlike font and size.
                SetSelectedFontColorInternal(Brushes.Black);
            }
            else
            {
                SetSelectedFontColorInternal((Brush)eval);
            }
        }

        /// <summary>
        /// The editor is made visible before the copy. The label is hidden rather than collapsed,
        /// so it keeps its layout space, and focusing with select-all lets typing replace the whole
        /// text at once.
        /// </summary>
        private void ShowEditor()
        {
            editor.Visibility = Visibility.Visible;
            CopyFormattingToEditingMode(label, editor);
            label.Visibility = Visibility.Hidden;
            editor.Focus();
            editor.SelectAll();
        }

        /// <summary>
        /// Each flag setter also notifies its derived Selected* property, which reads the label, so
        /// bindings to either one refresh together.
        /// </summary>
        public bool IsSelectionBold
        {
            get
            {
                return isSelectionBold;
            }
            protected set
            {
                isSelectionBold = value;
                OnPropertyChanged("IsSelectionBold");
                OnPropertyChanged("SelectedFontWeight");
            }
        }

        public bool IsSelectionItalic
        {
            get
            {
                return isSelectionItalic;
            }
            protected set
            {
                isSelectionItalic = value;
                OnPropertyChanged("IsSelectionItalic");
                OnPropertyChanged("SelectedFontStyle");
            }
        }

        public bool IsSelectionUnderline
        {
            get
            {
                return isSelectionUnderline;
            }
            protected set
            {
                isSelectionUnderline = value;
                OnPropertyChanged("IsSelectionUnderline");
                OnPropertyChanged("SelectedTextDecorations");
            }
        }

        public FontFamily SelectedFont
        {
            get
            {
                return selectedFont;
            }
            set
            {
                // The value is applied to the active control first, where null is skipped, and is
                // then cached and notified even when null.
                SetSelectionFont(value);
                selectedFont = value;
                OnPropertyChanged("SelectedFont");
            }
        }

        private void SetSelectedFontInternal(FontFamily font)
        {
            selectedFont = font;
            OnPropertyChanged("SelectedFont");
        }

        protected void SetSelectionFont(FontFamily font)
        {
            // Null leaves both controls unchanged.
            if (font == null)
            {
                return;
            }

            // Only the active control changes; the other one picks up the font on the next
            // mode-switch copy.
            if (IsInEditMode)
            {
                editor.FontFamily = font;
            }
            else
            {
                label.FontFamily = font;
            }
        }

        public double? SelectedFontSize
        {
            get
            {
                return selectedFontSize;
            }
            set
            {
                SetSelectedFontSize(value);
                selectedFontSize = value;
                OnPropertyChanged("SelectedFontSize");
            }
        }

        public Brush SelectedFontColor
        {
            get
            {
                return selectedFontColor;
            }
            set
            {
                SetSelectedFontColor(value);
                selectedFontColor = value;
                OnPropertyChanged("SelectedFontColor");
            }
        }
        
        /// <summary>
        /// Reads the label even in edit mode, so while editing it reports the label's weight, not
        /// the editor's.
        /// </summary>
        public FontWeight SelectedFontWeight
        {
            get
            {
                return this.label.FontWeight;
            }
        }

        public FontStyle SelectedFontStyle
        {
            get
            {
                return this.label.FontStyle;
            }
        }

        public TextDecorationCollection SelectedTextDecorations
        {
            get
            {
                return this.label.TextDecorations;
            }
        }
  
        protected void SetSelectedFontColor(Brush brush)
        {
            if (brush == null)
            {
                return;
            }

            if (IsInEditMode)
            {
                editor.Foreground = brush;
            }
            else
            {
                label.Foreground = brush;
            }
        }

        protected void SetSelectedFontSize(double? size)
        {
            if (size == null)
            {
                return;
            }

            if (IsInEditMode)
            {
                editor.FontSize = size.Value;
            }
            else
            {
                label.FontSize = size.Value;
            }
        }

        private void SetSelectedFontColorInternal(Brush brush)
        {
            selectedFontColor = brush;
            OnPropertyChanged("SelectedFontColor");
        }

        private void SetSelectedFontSizeInternal(double? size)
        {
            selectedFontSize = size;
            OnPropertyChanged("SelectedFontSize");
        }

        /// <summary>
        /// Formats the whole active control rather than a text range, then updates the flag and its
        /// notifications.
        /// </summary>
        public void SetSelectionBold(bool val)
        {
            if (IsInEditMode)
            {
                if (val)
                {
                    editor.FontWeight = FontWeights.Bold;
                }
                else
                {
                    editor.FontWeight = FontWeights.Normal;
                }
            }
            else
            {
                if (val)
                {
                    label.FontWeight = FontWeights.Bold;
                }
                else
                {
                    label.FontWeight = FontWeights.Normal;
                }
            }
            IsSelectionBold = val;
        }

        /// <summary>
        /// Gives internal callers direct access to the label.
        /// </summary>
        internal TextBlock GetFullCtrl()
        {
            return label;
        }
        
        /// <summary>
        /// Changes the weight of the given range only, leaving the rest of the text as it was; the
        /// flag then describes that range, not the whole control.
        /// </summary>
        internal void ToggleSelectionBold(TextRange selection, bool val)
        {
            // change visual state
            if (val)
            {
                selection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
            }
            else
            {
                selection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Normal);
            }
            IsSelectionBold = val;
        }

        /// <summary>
        /// Always targets the label, whatever the edit mode.
        /// </summary>
        internal void ToggleFullCtrlBold(bool val)
        {
            // change visual state
            if (val)
            {
                label.FontWeight = FontWeights.Bold;
            }
            else
            {
                label.FontWeight = FontWeights.Normal;
            }
            IsSelectionBold = val;
        }

        public void SetSelectionItalic(bool val)
        {
            if (IsInEditMode)
            {
                if (val)
                {
                    editor.FontStyle = FontStyles.Italic;
                }
                else
                {
                    editor.FontStyle = FontStyles.Normal;
                }
            }
            else
            {
                if (val)
                {
                    label.FontStyle = FontStyles.Italic;
                }
                else
                {
                    label.FontStyle = FontStyles.Normal;
                }
            }
            IsSelectionItalic = val;
        }

        public void SetSelectionUnderline(bool val)
        {
            if (IsInEditMode)
            {
                if (val)
                {
                    editor.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    // Setting null removes every decoration, not just the underline.
                    editor.TextDecorations = null;
                }
            }
            else
            {
                if (val)
                {
                    label.TextDecorations = System.Windows.TextDecorations.Underline;
                }
                else
                {
                    label.TextDecorations = null;
                }
            }
            IsSelectionUnderline = val;
        }

        #region INotifyProperty Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        /// <summary>
        /// The setter writes both controls so either mode shows the new text. The getter reads the
        /// label, so during editing it returns the text from the last set or switch back.
        /// </summary>
        public string TextContent
        {
            get
            {
                return label.Text;
            }
            set
            {
                this.label.Text = value;
                this.editor.Text = value;
            }
        }
        /// <summary>
        /// Exposes the label's inline collection so callers can build rich content directly.
        /// </summary>
        public System.Windows.Documents.InlineCollection FlowContent
        {
            get
            {
                return this.label.Inlines;
            }
        }


        /// <summary>
        /// Each command handler inverts the current flag. For example, with IsSelectionBold false,
        /// the active control becomes bold and the flag becomes true.
        /// </summary>
        private void BoldCommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SetSelectionBold(!IsSelectionBold);
        }

        private void ItalicCommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SetSelectionItalic(!IsSelectionItalic);
        }

        private void UnderlineCommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            SetSelectionUnderline(!IsSelectionUnderline);
        }

        /// <summary>
        /// Both copy helpers move the same seven formatting properties and the text, so formatting
        /// set on either control survives a round trip through edit mode.
        /// </summary>
        private void CopyFormattingFromEditingMode(TextBox source, TextBlock target)
        {
            target.FontFamily = source.FontFamily;
            target.FontSize = source.FontSize;
            target.FontStretch = source.FontStretch;
            target.FontStyle = source.FontStyle;
            target.FontWeight = source.FontWeight;
            target.Foreground = source.Foreground;
            target.TextDecorations = source.TextDecorations;
            target.Text = source.Text;
        }

        private void CopyFormattingToEditingMode(TextBlock source, TextBox target)
        {
            target.FontFamily = source.FontFamily;
            target.FontSize = source.FontSize;
            target.FontStretch = source.FontStretch;
            target.FontStyle = source.FontStyle;
            target.FontWeight = source.FontWeight;
            target.Foreground = source.Foreground;
            target.TextDecorations = source.TextDecorations;
            target.Text = source.Text;
        }
    }
}
