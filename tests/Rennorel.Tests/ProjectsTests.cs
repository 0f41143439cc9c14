using System;
using System.Collections.Generic;
using System.IO;
using Rennorel.Projects;
using Rennorel.Settings;
using Xunit;

namespace Rennorel.Tests
{
    public class ProjectsTests
    {
        public class SketchProject : Project
        {
            public static readonly Guid Id = Guid.NewGuid();
            public bool Loaded;
            public SketchProject(string name, string path) : base(name, path) { }
            public override Guid ProjectID { get { return Id; } }
            public override void OnLoaded(bool fromXml = false) { Loaded = true; }
        }

        public class ForeignProject : Project
        {
            public ForeignProject(string name, string path) : base(name, path) { }
            public override Guid ProjectID { get { return Guid.NewGuid(); } }
        }

        [ProjectAllowed(typeof(SketchProject))]
        public class Screen : ProjectItem
        {
            public override Type DesignerClassType { get { return null; } }
        }

        [Fact]
        public void ANewProjectOfAnAcceptedTypeIsLoadedShownInTheTreeAndOffersItsItems()
        {
            Directory.CreateDirectory(PathHelper.APP_PATH);
            ProjectsFactory.Init(new List<Guid> { SketchProject.Id });
            var tree = ProjectsFactory.TreeViewDataContext;
            Project opened = null;
            ProjectsFactory.ProjectOpened += p => opened = p;

            var project = (SketchProject)ProjectsFactory.CreateProject("Shop", "folder", typeof(SketchProject));

            Assert.True(project.Loaded);
            Assert.Same(project, opened);
            Assert.Contains(project.RootItem, tree);
            Assert.Equal(new[] { typeof(Screen) }, ProjectItem.GetAvailableChildren(typeof(ProjectRootItem), project, typeof(Screen).Assembly));
            Assert.Throws<InvalidOperationException>(() => ProjectsFactory.CreateProject("Other", "folder", typeof(ForeignProject)));
        }
    }
}
