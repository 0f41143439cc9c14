/*
 * Checks the HTML exporter's SmartFormat setup: arithmetic and the `$` selectors on item values,
 * that every export template parses, and that item templates encode user text and write rotation
 * digits the invariant way. Each test calls HtmlSmartFormat.Init before formatting, so the shared
 * Smart formatter is set up whichever test runs first. Templates are read as text streams from the
 * "WireframeProject.g" resources through Read. TextInput builds the nested value object an item
 * template is formatted with.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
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
            var args = new { Current = new { ItemWidth = 100, ItemRotation = 45, ItemName = "Bob's", Note = "C:\\'x'\r\nnext", Flat = 0 } };

            // With ItemWidth 100 this gives 104, then 33 (integer division drops the remainder of
            // 100/3), then 96 and 200.
            Assert.Equal("104 33 96 200", Smart.Format("{Current.ItemWidth+4} {Current.ItemWidth/3} {Current.ItemWidth-4} {Current.ItemWidth*2}", args));
            // $jsstrip puts a backslash before the single quote, so the name cannot close the
            // quoted JavaScript literal early.
            Assert.Equal("alert('Bob\\'s')", Smart.Format("alert('{Current.ItemName$jsstrip}')", args));
            // Traced on Note: the backslash becomes two backslashes, each single quote gets a
            // backslash, and the carriage return and line feed become the two-character escapes \r
            // and \n.
            Assert.Equal("alert('C:\\\\\\'x\\'\\r\\nnext')", Smart.Format("alert('{Current.Note$jsstrip}')", args));
            Assert.StartsWith("-webkit-transform:rotate(45deg);", Smart.Format("{Current.ItemRotation$rotation}", args));
            Assert.Equal("<div data-ie8rotation=\"45\"></div>", Smart.Format("<div {Current.ItemRotation$ie8rotation}></div>", args));
            // A rotation of zero gives empty output from both $rotation and $ie8rotation.
            Assert.Equal("[][]", Smart.Format("[{Current.Flat$rotation}][{Current.Flat$ie8rotation}]", args));
        }

        /// <summary>
        /// Every template the exporter formats parses, and a click that opens a screen joins into
        /// the script the page runs, naming the page file the exporter writes (a + id:N).
        /// </summary>
        [Fact]
        public void ExportTemplatesParseAndAClickOpensTheScreenFile()
        {
            HtmlSmartFormat.Init();
            int templates = 0;
            // Walks every entry of the invariant-culture resource set; the two true arguments let
            // the set be created and looked up through parent cultures.
            foreach (DictionaryEntry entry in Resources.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string key = (string)entry.Key;
                // Keeps .html and .js keys under the export folder, but under a /files/ folder
                // only leftpanel.html is kept.
                if (key.StartsWith("resources/export/html/") && (key.EndsWith(".html") || key.EndsWith(".js")) && (!key.Contains("/files/") || key.EndsWith("leftpanel.html")))
                {
                    // Only parsing is checked here; no values are supplied.
                    Smart.Default.Parser.ParseFormat(Read(key));
                    templates++;
                }
            }
            // The count guards against the filter or the resource name matching nothing, which
            // would let the loop pass without checking anything.
            Assert.True(templates > 40);

            Guid screen = Guid.NewGuid(), item = Guid.NewGuid();
            // The opened screen's id reaches the click template as its Actions text.
            string open = Smart.Format(Read("resources/export/html/js/openscreen.js"), new { Action = new { LinkTo = new { UniqueId = screen } } });
            string click = Smart.Format(Read("resources/export/html/js/leftbuttonclickevent.js"), new { Current = new { UniqueId = item }, Actions = open });
            // ToString("N") writes the Guid as 32 hex digits without hyphens; the element id is
            // "i" followed by the item's id.
            Assert.StartsWith("$('#i" + item.ToString("N") + "').click(function () { OpenScreen('" + screen.ToString("N") + "');", click);
            // A null LinkTo still formats, leaving OpenScreen an empty screen name.
            Assert.StartsWith("OpenScreen('');", Smart.Format(Read("resources/export/html/js/openscreen.js"), new { Action = new { LinkTo = (object)null } }));
        }

        /// <summary>
        /// User text with quotes, ampersand and tags stays inside the text input's value attribute.
        /// </summary>
        [Fact]
        public void TextInputTemplateEncodesItsText()
        {
            HtmlSmartFormat.Init();
            // The quotes, the ampersand and both angle brackets must come out as entities inside
            // the value attribute.
            string html = Smart.Format(Read("resources/export/html/items/textinput.html"), TextInput("say \"hi\" & <b>", 0));
            Assert.Contains("<input type=\"text\" value=\"say &quot;hi&quot; &amp; &lt;b&gt;\" style=", html);
        }

        /// <summary>
        /// Under a culture with a decimal comma the rotation is still written with a point.
        /// </summary>
        [Fact]
        public void RotationIsWrittenWithADecimalPointUnderACommaCulture()
        {
            HtmlSmartFormat.Init();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, 12.5 would otherwise be written as "12,5".
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string html = Smart.Format(Read("resources/export/html/items/textinput.html"), TextInput("x", 12.5));
                Assert.Contains(";transform:rotate(12.5deg);", html);
                Assert.Contains(" data-ie8rotation=\"12.5\">", html);
            }
            finally
            {
                // Restores the culture even when an assertion fails, so later tests in this
                // sequential run are not affected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The values HtmlExporter gives an item template, for a text input.
        /// </summary>
        static object TextInput(string text, double rotation)
        {
            // Current carries the item's position, size, rotation and text. ImagesDictionary gives
            // paths for the border and border_disabled images.
            return new
            {
                Current = new { UniqueId = Guid.NewGuid(), ItemIsDisabled = false, ItemLeft = 10, ItemTop = 20, ItemWidth = 100, ItemHeight = 24, ItemZIndex = 1, ItemCursor = "default", ItemRotation = rotation, TextContent = text },
                ImagesDictionary = new { border = new { Path = "border.png" }, border_disabled = new { Path = "border_disabled.png" } }
            };
        }

        static readonly ResourceManager Resources = new ResourceManager("WireframeProject.g", typeof(HtmlSmartFormat).Assembly);

        static string Read(string key)
        {
            // GetStream gives null for a missing key, and StreamReader then throws
            // ArgumentNullException.
            using (StreamReader reader = new StreamReader(Resources.GetStream(key)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
