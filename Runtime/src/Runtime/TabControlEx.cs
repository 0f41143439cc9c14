using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Runtime
{
    /// <summary>
    /// A TabControl whose headers scroll in one row (template parts "scrollViewer" and
    /// "HeaderPanel", Themes/Generic.xaml).
    /// </summary>
    public class TabControlEx : TabControl
    {
        static TabControlEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControlEx), new FrameworkPropertyMetadata(typeof(TabControlEx)));
        }

        public DependencyObject GetChildControl(string templatePartName)
        {
            return GetTemplateChild(templatePartName);
        }
    }
}
