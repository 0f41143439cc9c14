/*
 * Plain serializable holders for a brush color, a font family name and a list of XAML-serialized
 * inlines, filled and read by the converters.
 */
using System;
using System.Collections.Generic;

namespace Rennorel.Runtime.Serialization
{
    [Serializable]
    public class OrdinarySolidColorBrush
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    [Serializable]
    public class OrdinaryFontFamily
    {
        public string Name { get; set; }
    }

    [Serializable]
    public class OrdinaryInlineCollection
    {
        List<string> xamlInlines = new List<string>();
        public List<string> XamlInlines { get { return xamlInlines; } }
    }
}
