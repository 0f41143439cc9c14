/*
 * Checks GlobalSettings.Load. With no settings file, it creates the default projects folder and
 * points ProjectsPath there. After the file's ProjectsFolder element is edited, a second Load
 * reads the new value.
 */
using System.IO;
using System.Xml.Linq;
using Rennorel.Settings;
using Xunit;

namespace Rennorel.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void FirstLoadCreatesTheUserFolderAndSettingsThenASecondLoadReadsThem()
        {
            TestHome.Ensure();
            // Precondition: the temporary HOME has no settings file yet, so this test needs a
            // fresh home on every run.
            Assert.False(File.Exists(PathHelper.SettingsFilename));

            GlobalSettings.Current.Load();

            Assert.True(Directory.Exists(PathHelper.DefaultProjectsFolder));
            Assert.Equal(PathHelper.DefaultProjectsFolder, GlobalSettings.Current.ProjectsPath);

            XDocument doc = XDocument.Load(PathHelper.SettingsFilename);
            doc.Root.Element("ProjectsFolder").Value = "elsewhere";
            doc.Save(PathHelper.SettingsFilename);
            GlobalSettings.Current.Load();
            Assert.Equal("elsewhere", GlobalSettings.Current.ProjectsPath);
        }
    }
}
