/*
 * Points the control and item containers at ImageView and ImageViewItem theme styles, which are
 * keyed on the runtime type.
 */
using System.Windows.Controls;
using System.Windows;

namespace Rennorel.Projects.UI
{
    public class ImageView : ViewBase
    {
        protected override object DefaultStyleKey
        {
            get
            {
                return new ComponentResourceKey(GetType(), "ImageView");
            }
        }

        protected override object ItemContainerDefaultStyleKey
        {
            get
            {
                return new ComponentResourceKey(GetType(), "ImageViewItem");
            }
        }
    }
}
