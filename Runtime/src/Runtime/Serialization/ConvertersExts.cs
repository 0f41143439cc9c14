/*
 * Converts WPF brushes, font families and inline collections to the serializable types in
 * OrdinaryDataTypes and back again. Converter dispatches on the runtime type in either direction
 * and returns any other value, including null, unchanged, so callers can pass every value through
 * it.
 */
using System;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows;

namespace Rennorel.Runtime.Serialization
{
    //--WPF To Ordinary Converters--
    public static class WPFToOrdinaryConvertersExts
    {
        /// <summary>
        /// Only the color's four channels are copied; other brush settings such as Opacity are not
        /// kept.
        /// </summary>
        public static OrdinarySolidColorBrush ToOrdinary(this SolidColorBrush brush)
        {
            return new OrdinarySolidColorBrush() { A = brush.Color.A, R = brush.Color.R, G = brush.Color.G, B = brush.Color.B};
        }

        public static SolidColorBrush ToWpf(this OrdinarySolidColorBrush brush)
        {
            return new SolidColorBrush() { Color = new Color() { A = brush.A, R = brush.R, G = brush.G, B = brush.B } };
        }

        public static OrdinaryFontFamily ToOrdinary(this FontFamily font)
        {
            // Stores the family's string form, which the FontFamily constructor in ToWpf accepts
            // back.
            return new OrdinaryFontFamily() { Name = font.ToString() };
        }

        public static FontFamily ToWpf(this OrdinaryFontFamily font)
        {
            return new FontFamily(font.Name);
        }

        /// <summary>
        /// Each inline becomes its own XAML string, in collection order, so ToWpf can rebuild them
        /// one by one.
        /// </summary>
        public static OrdinaryInlineCollection ToOrdinary(this InlineCollection coll)
        {
            OrdinaryInlineCollection inlines = new OrdinaryInlineCollection();

            foreach (Inline i in coll)
            {
                inlines.XamlInlines.Add(XamlWriter.Save(i));
            }

            return inlines;
        }

        public static InlineCollection ToWpf(this OrdinaryInlineCollection coll)
        {
            // InlineCollection has no public constructor, so a throwaway Paragraph supplies one,
            // and the returned inlines remain children of that paragraph.
            Paragraph p = new Paragraph();

            foreach (string s in coll.XamlInlines)
            {
                // The cast throws if a string parses to something other than an Inline.
                p.Inlines.Add((Inline)XamlReader.Parse(s));
            }

            return p.Inlines;
        }
    }

    public static class Converter
    {
        public static object ConvertToWpf(this object value)
        {
            if (value is OrdinarySolidColorBrush)
            {
                value = (value as OrdinarySolidColorBrush).ToWpf();
            }
            else if (value is OrdinaryFontFamily)
            {
                value = (value as OrdinaryFontFamily).ToWpf();
            }
            else if (value is OrdinaryInlineCollection)
            {
                value = (value as OrdinaryInlineCollection).ToWpf();
            }

            return value;
        }

        public static object ConvertToOrdinary(this object val)
        {
            if (val is SolidColorBrush)
            {
                val = (val as SolidColorBrush).ToOrdinary();
            }
            else if (val is FontFamily)
            {
                val = (val as FontFamily).ToOrdinary();
            }
            else if (val is InlineCollection)
            {
                val = (val as InlineCollection).ToOrdinary();
            }

            return val;
        }
    }
}
