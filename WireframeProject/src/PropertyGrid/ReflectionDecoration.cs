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

    [AttributeUsage(AttributeTargets.Property)]
    public class PublicPropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// The property goes into styles only; the property grid does not show it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOnlyTemplating : Attribute
    {
    }

    /// <summary>
    /// The property is shown in the grid but never goes into a style.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyNonTemplating : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyToClone : Attribute
    {
    }

    public enum PropertyGridComponent
    {
        Text,
        SizeElement,
        Bool,
        Enum,
        Slider,
        Collection,
        Brush
    }

    public delegate System.Collections.IEnumerable CollectionLoader();

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOtherComponent : Attribute
    {
        public PropertyOtherComponent(PropertyGridComponent component)
        {
            Component = component;
        }

        public PropertyGridComponent Component { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertySliderComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyRange : Attribute
    {
        public PropertyRange(double from, double to)
        {
            From = from;
            To = to;
        }

        public double From { get; set; }
        public double To { get; set; }
    }

    /// <summary>
    /// Names a static non-public method of the declaring class that returns the items to pick
    /// from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyCollectionComponent : Attribute
    {
        public PropertyCollectionComponent(string loaderMethodName)
        {
            LoaderMethodName = loaderMethodName;
        }

        public string LoaderMethodName { get; set; }
    }
}
