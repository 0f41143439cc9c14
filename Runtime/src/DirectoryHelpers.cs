/*
 * Adds an extension that empties a folder but keeps the folder itself.
 */
using System.IO;

namespace Rennorel
{
    public static class DirectoryHelpers
    {
        public static void Clear(this DirectoryInfo directory)
        {
            var fileInfos = directory.GetFiles();
            var dirInfos = directory.GetDirectories();

            foreach (var fInfo in fileInfos)
                fInfo.Delete();
            // The recursive delete removes each subfolder together with everything inside it.
            // Files in the top level were deleted in the loop above.
            foreach (var dInfo in dirInfos)
                dInfo.Delete(true);
        }
    }
}
