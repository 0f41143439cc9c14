/*
 * Shows a password either as a bullet mask in a read-only label or in an editor where it can be
 * typed. The IsInEditMode dependency property switches between the two: its change callback calls
 * ShowEditor or ShowLabel. The editor holds the real password. The label only ever gets a mask
 * built from it, either when edit mode ends or when TextContent is set.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    using System.ComponentModel;

    public partial class EditablePassword : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Defaults to false, so the control starts in label mode; every change of value runs
        /// OnIsInEditModeChanged.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register(
           "IsInEditMode",
           typeof(bool),
           typeof(EditablePassword),
            new UIPropertyMetadata(false, OnIsInEditModeChanged));

        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set => SetValue(IsInEditModeProperty, value);
        }

        private static void OnIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is EditablePassword ctrl)
            {
                // On leaving edit mode, ShowLabel rebuilds the mask from the editor's current
                // password, so typed changes reach the label only then.
                if ((bool)args.NewValue)
                    ctrl.ShowEditor();
                else
                    ctrl.ShowLabel();
            }
        }

        public EditablePassword()
        {
            this.InitializeComponent();

            this.Foreground = Brushes.Black;
        }

        internal void ShowLabel()
        {
            // Collapsing the editor frees its layout space, whereas ShowEditor only hides the
            // label, which keeps reserving its size.
            this.editor.Visibility = System.Windows.Visibility.Collapsed;

            label.Visibility = System.Windows.Visibility.Visible;
            label.Text = this.GetPwdMask(this.editor.Password);
        }

        private void ShowEditor()
        {
            editor.Visibility = System.Windows.Visibility.Visible;
            label.Visibility = System.Windows.Visibility.Hidden;

            // Focusing and then selecting everything lets new typing replace the whole existing
            // value.
            editor.Focus();
            editor.SelectAll();
        }

        /// <summary>
        /// Returns the masked label, not the editor.
        /// </summary>
        internal TextBlock GetFullCtrl()
        {
            return this.label;
        }

        #region public property with PropertuChanged implementation
        // Used to notify that some property has been changed.
        public event PropertyChangedEventHandler PropertyChanged;



        #region: INotifyPropertyChanged:
        /// <summary>
        /// Generic change notification handler.
        /// </summary>
        /// <param name="name">Property name</param>
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #endregion


        public string TextContent
        {
            // Reading gives the mask, not the password: setting "abc" and reading back yields
            // three bullets.
            get { return this.label.Text; }

            set
            {
                this.label.Text = this.GetPwdMask(value);
                this.editor.Password = value;
            }
        }

        /// <summary>
        /// Builds one bullet per character, so an empty string gives an empty mask.
        /// </summary>
        private string GetPwdMask(string val)
        {
            var passwordChar = '\u2022';
            var stars = new char[val.Length];
            for (int i = 0; i < val.Length; i++)
                stars[i] = passwordChar;
            return new string(stars);
        }


        /// <summary>
        /// Changes to these inlines alter the label directly; setting label.Text later, in
        /// ShowLabel or TextContent, replaces them.
        /// </summary>
        public InlineCollection FlowContent
        {
            get { return this.label.Inlines; }
        }
    }
}
