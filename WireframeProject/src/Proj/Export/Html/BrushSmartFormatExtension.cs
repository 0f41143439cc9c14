using System.Windows.Media;
using SmartFormat.Core.Extensions;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes a brush as a CSS colour. Only solid colours have one; a fully transparent colour and
    /// any other brush give "transparent".
    /// </summary>
    class BrushSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "brush";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            if (!(formattingInfo.CurrentValue is Brush))
            {
                return false;
            }

            SolidColorBrush brush = formattingInfo.CurrentValue as SolidColorBrush;
            if (brush != null && brush.Color.A != 0)
            {
                formattingInfo.Write(brush.Color.ToHtml());
            }
            else
            {
                formattingInfo.Write("transparent");
            }
            return true;
        }
    }
}
