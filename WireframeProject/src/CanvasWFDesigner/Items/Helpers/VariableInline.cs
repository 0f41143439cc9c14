using System.Windows.Documents;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Placeholder of a global variable inside rich text; shows the default value. The
    /// parameterless constructor and setters let XamlWriter/XamlReader save and load it.
    /// </summary>
    public class VariableInline : Span
    {
        public VariableInline()
        {
        }

        public VariableInline(string variableName, string defaultValue)
            : base(new Run(defaultValue))
        {
            VariableName = variableName;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Inserts itself at insertionPosition.
        /// </summary>
        public VariableInline(string variableName, string defaultValue, TextPointer insertionPosition)
            : base(new Run(defaultValue), insertionPosition)
        {
            VariableName = variableName;
            DefaultValue = defaultValue;
        }

        public string VariableName { get; set; }

        public string DefaultValue { get; set; }
    }
}
