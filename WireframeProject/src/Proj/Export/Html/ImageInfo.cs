/*
 * Location and pixel size of one exported PNG part, as handed to item templates.
 */
namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    public class ImageInfo
    {
        public string Path { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
