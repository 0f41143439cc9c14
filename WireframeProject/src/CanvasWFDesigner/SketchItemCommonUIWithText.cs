/*
 * Adds text formatting hooks on top of the shared appearance settings: a text alignment marked
 * with PropertyToClone, plus virtual methods for bold, italic, underline, font brush, family and
 * size, and inserting a global variable. All of these methods are empty here, so calling one on a
 * type that does not override it does nothing. The static font list is built once and shared by
 * every instance through SortedFonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime.IO;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public class SketchItemCommonUIWithText : SketchItemCommonUI
    {
        protected static List<FontFamily> fonts;

        internal static List<FontFamily> SortedFonts
        {
            get
            {
                return fonts;
            }
        }

        static SketchItemCommonUIWithText()
        {
            // Runs once before the type is first used and sorts the system font families by their
            // ToString text, so lists built from SortedFonts appear in alphabetical order.
            fonts = Fonts.SystemFontFamilies.OrderBy(i => i.ToString()).ToList();
        }

        public SketchItemCommonUIWithText()
        {

        }

        public SketchItemCommonUIWithText(CanvasWFDesigner area)
            : base(area)
        {
        }

        [PropertyToClone]
        public virtual TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// These default no-ops let callers send formatting commands to any such item without first
        /// checking whether it supports text.
        /// </summary>
        public virtual void ToggleBold() { }
        public virtual void ToggleItalic() { }
        public virtual void ToggleUnderline() { }

        public virtual void SetFontBrush(Brush brush) { }

        public virtual void SetFontFamily(FontFamily font) { }

        public virtual void SetFontSize(Double size) { }

        public virtual void InsertVariable(Rennorel.Projects.Wireframe.Proj.GlobalVariable variable) { }
    }
}
