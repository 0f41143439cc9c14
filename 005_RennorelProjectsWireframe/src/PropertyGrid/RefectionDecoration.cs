using System;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.PropertyGrid
{
    /// <summary>
    ///  设置控件属性的中文名为指定名字
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyDecorName : Attribute
    {
        /// <summary>
        /// Stores the given text as is; null or empty is not rejected, so any display or grouping
        /// built on Name must cope with it.
        /// </summary>
        public PropertyDecorName(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>
    ///  设置属性的类别为指定名字
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyCategory : Attribute
    {
        /// <summary>
        /// Only property members may carry this marker, per AttributeUsage.
        /// </summary>
        public PropertyCategory(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
