using Rennorel.Projects.Wireframe.Proj.Export.Html;
using SmartFormat;
using Xunit;

namespace Rennorel.Tests
{
    public class HtmlExportTests
    {
        [Fact]
        public void ItemTemplateSelectorsComputeArithmeticAndSpecials()
        {
            HtmlSmartFormat.Init();
            var args = new { Current = new { ItemWidth = 100, ItemRotation = 45, ItemName = "Bob's", Flat = 0 } };

            Assert.Equal("104 33 96 200", Smart.Format("{Current.ItemWidth+4} {Current.ItemWidth/3} {Current.ItemWidth-4} {Current.ItemWidth*2}", args));
            Assert.Equal("alert('Bob\\'s')", Smart.Format("alert('{Current.ItemName$jsstrip}')", args));
            Assert.StartsWith("-webkit-transform:rotate(45deg);", Smart.Format("{Current.ItemRotation$rotation}", args));
            Assert.Equal("<div data-ie8rotation=\"45\"></div>", Smart.Format("<div {Current.ItemRotation$ie8rotation}></div>", args));
            Assert.Equal("[][]", Smart.Format("[{Current.Flat$rotation}][{Current.Flat$ie8rotation}]", args));
        }
    }
}
