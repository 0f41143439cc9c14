/*
 * Turns a WPF Color into an HTML hex string of two uppercase hex digits each for red, green and
 * blue, dropping alpha.
 */
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    public static class ColorExtensions
    {
        public static string ToHtml(this Color color)
        {
            return string.Format("#{0}{1}{2}", color.R.ToString("X2"), color.G.ToString("X2"), color.B.ToString("X2"));
        }
    }
}
