/*
 * A SmartFormat source that evaluates arithmetic selectors such as "Width-Margin" against the
 * current value's public properties. It puts each property's value in place of its name, lets a
 * DataTable computed column evaluate the result, and returns it as an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartFormat.Core.Extensions;
using System.Data;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    class CountingSmartFormatExtension : ISource
    {
        /// <summary>
        /// Static, so reflected property lists are shared by every instance and are built only once
        /// per type.
        /// </summary>
        private static Dictionary<Type, List<PropertyInfo>> typeCache = new Dictionary<Type, List<PropertyInfo>>();

        #region ISource Members

        public bool TryEvaluateSelector(ISelectorInfo selectorInfo)
        {
            string text = selectorInfo.SelectorText;
            object current = selectorInfo.CurrentValue;
            // A selector with no operator is declined, which leaves it to other sources.
            if(!text.Contains('+') && !text.Contains('*') && !text.Contains('/') && !text.Contains('-'))
            {
                return false;
            }

            // For example, "Width-Margin" with Width 100 and Margin 10 becomes "100-10", which
            // evaluates to 90.0 and yields 90.
            string[] tokens = text.Split('+', '*', '/', '-');
            string evaluation = text;
            Type thisType = current.GetType();

            if(!typeCache.ContainsKey(thisType))
            {
                typeCache.Add(thisType, thisType.GetProperties().ToList());
            }

            List<PropertyInfo> properties = typeCache[thisType];
            object o;

            foreach (string token in tokens)
            {
                foreach (var property in properties)
                {
                    if(property.Name == token)
                    {
                        o = property.GetValue(current, null);
                        // Whole words only, so a property name that is part of another token
                        // stays there.
                        evaluation = Regex.Replace(evaluation, @"\b" + Regex.Escape(token) + @"\b", o.ToString());
                    }
                }
            }

            // The cast truncates, so "7/2" gives 3.5 and then 3.
            selectorInfo.Result = (int)Evaluate(evaluation);

            return true;
        }

        #endregion

        /// <summary>
        /// Builds a one-column table whose column expression is the text. Adding a row makes the
        /// table compute the value, following DataColumn.Expression syntax.
        /// </summary>
        private double Evaluate(String expression)
        {
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Eval", typeof(double), expression);
            dt.Columns.Add(dc);
            dt.Rows.Add(0);
            return (double)dt.Rows[0]["Eval"];
        }



    }
}
