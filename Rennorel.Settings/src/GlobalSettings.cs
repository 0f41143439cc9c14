/*
 * Reads the user's projects folder from an XML settings file in the per-user folder. If that file
 * does not exist yet, it first creates the user folder, the default projects folder and a settings
 * file copied from an embedded resource. One shared instance is created lazily through Current,
 * and callers run Load before reading ProjectsPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Rennorel.Settings
{
    public class GlobalSettings
    {
        private static GlobalSettings current;

        public static GlobalSettings Current
        {
            get
            {
                if (current == null)
                {
                    current = new GlobalSettings();
                }
                return current;
            }
        }

        public void Load()
        {
            // A first run is detected only by the settings file being absent, so deleting that
            // file brings back the defaults.
            if (CheckFirstTimeRun())
            {               
                Directory.CreateDirectory(PathHelper.APP_USERFOLDER_PATH);
                Directory.CreateDirectory(PathHelper.DefaultProjectsFolder);
                CreateDefaultSettingsXml();
            }

            XDocument doc = XDocument.Load(PathHelper.SettingsFilename);
            // Reads the root element (the first descendant) and takes its direct ProjectsFolder
            // child, which must exist.
            this.ProjectsPath = doc.Descendants().First().Element("ProjectsFolder").Value;
        }

        private void CreateDefaultSettingsXml()
        {
            using (var source = GetType().Assembly.GetManifestResourceStream("Rennorel.Settings.defaultsettings.xml"))
                using (var destination = new FileStream(PathHelper.SettingsFilename, FileMode.CreateNew))
                {
                    source.CopyTo(destination);
                }

            // Then append settings not available on xml (eg. paths)
            XDocument doc = XDocument.Load(PathHelper.SettingsFilename);
            var descendants = doc.Descendants();

            // Searches the whole document, so the element may sit at any depth; First throws if it
            // is absent.
            var projectsFolderElement = descendants.First(el => el.Name == "ProjectsFolder");
            projectsFolderElement.Value = PathHelper.DefaultProjectsFolder;
            doc.Save(PathHelper.SettingsFilename);
        }

        private bool CheckFirstTimeRun()
        {           
            return ! File.Exists(PathHelper.SettingsFilename);                                            
        }

        public string ProjectsPath { get; set; }
                
        private GlobalSettings()
        {
        }

    }
}
