/*
 * Builds per-user paths by joining strings under a "Rennorel SketchIt" folder in the Personal
 * special folder, using backslash separators. Folder paths end with a backslash and file paths do
 * not.
 */
using System;
using System.IO;
using System.Reflection;

namespace Rennorel.Settings
{
    public static class PathHelper
    {
        public static readonly string APP_PATH = Path.GetDirectoryName(
            Assembly.GetAssembly(typeof(PathHelper)).Location) + "\\projects\\";

        public static readonly string APP_USERFOLDER_PATH = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Rennorel SketchIt\";

        public static string UserFolderAndFile(string relativePath)
        {
            return APP_USERFOLDER_PATH + relativePath;
        }

        public static string UserFolderAndFolder(string relativePath)
        {
            // For example, "Projects" becomes APP_USERFOLDER_PATH followed by "Projects\".
            return UserFolderAndFile(relativePath) + @"\";
        }

        public static string DefaultProjectsFolder
        {
            get { return UserFolderAndFolder("Projects"); }            
        }

        public static string SettingsFilename
        {
            get { return UserFolderAndFile("settings.xml"); }
        }
    }
}
