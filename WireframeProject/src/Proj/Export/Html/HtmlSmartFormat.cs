using SmartFormat;
using SmartFormat.Core.Extensions;
using SmartFormat.Core.Settings;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Replaces Smart.Default with one whose parser accepts the arithmetic and '$' selectors, and
    /// registers the two sources that evaluate them. Touches no WPF type.
    /// </summary>
    public static class HtmlSmartFormat
    {
        public static void Init()
        {
            SmartSettings settings = new SmartSettings();
            settings.Parser.AddCustomSelectorChars(new[] { '+', '*', '/', '$' });
            Smart.Default = Smart.CreateDefaultSmartFormat(settings);
            Smart.Default.InsertExtension(0, (ISource)new CountingSmartFormatExtension());
            Smart.Default.InsertExtension(0, (ISource)new SpecialsSmartFormatExtension());
        }
    }
}
