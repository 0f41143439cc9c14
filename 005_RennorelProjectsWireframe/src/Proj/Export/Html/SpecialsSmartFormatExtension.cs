using System;
using System.Collections.Generic;
using System.Linq;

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

        public void EvaluateSelector(object current, SmartFormat.Core.Parsing.Selector selector, ref bool handled, ref object result, SmartFormat.Core.Extensions.FormatDetails formatDetails)
        {
            // Selectors without a '$' are left unhandled so that other sources can resolve them.
            if (selector.Text.Contains('$'))
            {
                // Only the first '$' splits the selector. Anything after it, including any further
                // '$', becomes the method name.
                string method = selector.Text.Substring(selector.Text.IndexOf('$') + 1);

                var reflectionSource = new SmartFormat.Extensions.ReflectionSource(SmartFormat.Smart.Default);
                // A copy of the selector carrying only the text before the '$' is handed to
                // ReflectionSource, so that the suffix is never looked up as a property.
                var operatorStopSelector = new SmartFormat.Core.Parsing.Selector(selector.baseString, selector.startIndex, selector.endIndex, selector.operatorStart, selector.SelectorIndex);
                operatorStopSelector.UseAssignedText = true;
                operatorStopSelector.AssignText(selector.Text.Substring(0, selector.Text.IndexOf('$')));
                reflectionSource.EvaluateSelector(current, operatorStopSelector, ref handled, ref result, formatDetails); 
                // A null or unresolved value is treated as an empty string, and the selector is
                // always marked handled. An unknown path therefore produces empty output instead
                // of an error.
                if (result != null)
                    result = SlashText(result.ToString(), method);
                else
                    result = SlashText(string.Empty, method);
                handled = true;
            }
            else
            {
                handled = false;
            }
        }

        private string SlashText(string p, string method)
        {
            // Escapes single quotes only, for a single-quoted JS string. Backslashes and newlines
            // pass through unchanged.
            if (method == "jsstrip")
            {
                return p.Replace("'", "\\'");
            }
            else if (method == "rotation")
            {
                double rotation = -1;
                // Zero or non-numeric text produces nothing, so unrotated items get no transform
                // CSS. TryParse uses the current culture, while the original text p is what gets
                // written into the CSS.
                if (double.TryParse(p, out rotation) && rotation != 0)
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
                if (double.TryParse(p, out rotation) && rotation != 0)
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

        #endregion
    }
}
