using System;
using System.Windows.Controls;
using System.Windows;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;

namespace Rennorel.Projects.Wireframe
{
    /// <summary>
    /// Represents an action datatemplate selector.
    /// </summary>
    public class ActionsSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the template for actions.
        /// </summary>
        public DataTemplate ActionTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for actiongroups.
        /// </summary>
        public DataTemplate ActionGroupTemplate { get; set; }
        
        /// <summary>
        /// Gets a template for the specified object.
        /// </summary>
        /// <param name="item">Object to get a template for.</param>
        /// <param name="container">Visual object.</param>
        /// <returns>
        /// Corresponding datatemplate
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Every item gets ActionTemplate; ActionGroupTemplate is never returned by this
            // selector.
            return ActionTemplate;
        }
    }
}
