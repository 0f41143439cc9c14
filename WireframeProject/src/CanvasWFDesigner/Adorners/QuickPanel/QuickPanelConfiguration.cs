using System.Collections.Generic;
using System.Windows;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel
{
    /// <summary>
    /// Represents a class for Quick panel configuration.
    /// </summary>
    public class QuickPanelConfiguration
    {
        /// <summary>
        /// Set once from the constructor; only this class can change it.
        /// </summary>
        internal SketchItemBase Owner { get; private set; }

        private List<FrameworkElement> customPanels = new List<FrameworkElement>();

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickPanelConfiguration"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public QuickPanelConfiguration(SketchItemBase parent)
        {
            Owner = parent;

            // Explicit defaults, so an item that sets nothing gets no text or variable tools.
            ShowTextTools = false;
            ShowTextAlignTools = false;
            CanInsertVariables = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show text tools].
        /// </summary>
        /// <value><c>true</c> if [show text tools]; otherwise, <c>false</c>.</value>
        public bool ShowTextTools { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show text align tools].
        /// </summary>
        /// <value><c>true</c> if [show text align tools]; otherwise, <c>false</c>.</value>
        public bool ShowTextAlignTools { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can insert variables.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can insert variables; otherwise, <c>false</c>.
        /// </value>
        public bool CanInsertVariables { get; set; }

        /// <summary>
        /// Gets or sets the text tools target.
        /// </summary>
        /// <value>The text tools target.</value>
        public object TextToolsTarget { get; set; }

        /// <summary>
        /// Gets the custom panels.
        /// </summary>
        /// <value>The custom panels.</value>
        public List<FrameworkElement> CustomPanels
        {
            get
            {
                return customPanels;
            }
        }
       
      
    }
}
