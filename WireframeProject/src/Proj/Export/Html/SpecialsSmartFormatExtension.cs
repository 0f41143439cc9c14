using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// SmartFormat source for selectors of the form "path$method". The path before the '$' is
    /// resolved through reflection, and the named method then post-processes the text. For example,
    /// "{Rotation$rotation}" with the value 45 produces the rotate(45deg) CSS.
    /// </summary>
    class SpecialsSmartFormatExtension
        : SmartFormat.Core.Extensions.ISource
    {
        #region Type Cache
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Type, List<System.Reflection.PropertyInfo>> typeCache = new Dictionary<Type, List<System.Reflection.PropertyInfo>>();
     
        #endregion

        #region ISource Members

        public bool TryEvaluateSelector(SmartFormat.Core.Extensions.ISelectorInfo selectorInfo)
        {
            string text = selectorInfo.SelectorText;
            // Selectors without a '$' are left unhandled so that other sources can resolve them.
            if (text.Contains('$'))
            {
                // Only the first '$' splits the selector. Anything after it, including any further
                // '$', becomes the method name.
                string method = text.Substring(text.IndexOf('$') + 1);

                // Only the text before the '$' is looked up as a property or field, so that the
                // suffix is never looked up.
                string name = text.Substring(0, text.IndexOf('$'));
                object current = selectorInfo.CurrentValue;
                object result = null;
                if (current != null)
                {
                    var property = current.GetType().GetProperty(name);
                    var field = current.GetType().GetField(name);
                    if (property != null)
                        result = property.GetValue(current, null);
                    else if (field != null)
                        result = field.GetValue(current);
                }
                // A null or unresolved value is treated as an empty string, and the selector is
                // always marked handled. An unknown path therefore produces empty output instead
                // of an error. Numbers are written in the invariant culture, as CSS and JS read them.
                if (result != null)
                    selectorInfo.Result = SlashText(Convert.ToString(result, CultureInfo.InvariantCulture), method);
                else
                    selectorInfo.Result = SlashText(string.Empty, method);
                return true;
            }
            else
            {
                return false;
            }
        }

        private string SlashText(string p, string method)
        {
            // Escapes the text for a quoted JS string inside a script element.
            if (method == "jsstrip")
            {
                return JsString(p);
            }
            // Encodes the text for HTML content and double-quoted attributes.
            else if (method == "html")
            {
                return WebUtility.HtmlEncode(p);
            }
            else if (method == "rotation")
            {
                double rotation = -1;
                // Zero or non-numeric text produces nothing, so unrotated items get no transform
                // CSS. p is in the invariant culture, so it is parsed and written in it.
                if (double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out rotation) && rotation != 0)
                {
                    return string.Format("-webkit-transform:rotate({0}deg);-moz-transform:rotate({0}deg);transform:rotate({0}deg);-o-transform:rotate({0}deg);-ms-transform:rotate({0}deg);", p);
                }
                else
                {
                    return string.Empty;
                }
            }
            else if (method == "ie8rotation")
            {
                double rotation = -1;
                if (double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out rotation) && rotation != 0)
                {
                    // Writes an attribute instead of CSS. The same zero or unparsable rule
                    // applies.
                    return string.Format("data-ie8rotation=\"{0}\"", p);
                }
                else
                {
                    return string.Empty;
                }
            }
            else return p;
        }

        /// <summary>
        /// Backslashes, both quotes and line breaks are escaped, and "&lt;/" becomes "&lt;\/", so the
        /// text neither ends the string nor the script element it stands in.
        /// </summary>
        internal static string JsString(string p)
        {
            return (p ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
        }

        #endregion
    }
}
