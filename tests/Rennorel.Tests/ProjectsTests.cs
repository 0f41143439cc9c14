/*
 * Tests ProjectsFactory with one test project type whose id it accepts and one whose id it never
 * can. InitFactory passes only SketchProject's id to the factory's Init, and PropertyGridTests
 * reuses it. Screen is a project item allowed only under SketchProject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Rennorel.Projects;
using Rennorel.Runtime.IO;
using Rennorel.Settings;
using Xunit;

namespace Rennorel.Tests
{
    public class ProjectsTests
    {
        public class SketchProject : Project, ISaveableDocument
        {
            /// <summary>
            /// Created once per process, and it must match the id given to Init for CreateProject
            /// to accept this type.
            /// </summary>
            public static readonly Guid Id = Guid.NewGuid();
            public bool Loaded;
            public bool Modified { get; set; }
            public Formator SelectedFormator { get; set; }
            public string Path { get; set; }
            public SketchProject(string name, string path) : base(name, path) { }
            public override Guid ProjectID { get { return Id; } }
            /// <summary>
            /// Records that the factory ran OnLoaded on the new project.
            /// </summary>
            public override void OnLoaded(bool fromXml = false) { Loaded = true; }
        }

        public class ForeignProject : Project
        {
            public ForeignProject(string name, string path) : base(name, path) { }
            /// <summary>
            /// A fresh Guid on each call can never be in the accepted list.
            /// </summary>
            public override Guid ProjectID { get { return Guid.NewGuid(); } }
        }

        /// <summary>
        /// Ties Screen to SketchProject, so it is offered as a child in SketchProject projects.
        /// </summary>
        [ProjectAllowed(typeof(SketchProject))]
        public class Screen : ProjectItem
        {
            public override Type DesignerClassType { get { return null; } }
        }

        static bool initialized;

        /// <summary>
        /// ProjectsFactory takes one Init a process.
        /// </summary>
        internal static void InitFactory()
        {
            // The flag keeps Init to a single call however many tests ask for it.
            if (!initialized)
            {
                Directory.CreateDirectory(PathHelper.APP_PATH);
                ProjectsFactory.Init(new List<Guid> { SketchProject.Id });
                initialized = true;
            }
        }

        [Fact]
        public void ANewProjectOfAnAcceptedTypeIsLoadedShownInTheTreeAndOffersItsItems()
        {
            InitFactory();
            var tree = ProjectsFactory.TreeViewDataContext;
            Project opened = null;
            ProjectsFactory.ProjectOpened += p => opened = p;

            var project = (SketchProject)ProjectsFactory.CreateProject("Shop", "folder", typeof(SketchProject));

            Assert.True(project.Loaded);
            Assert.Same(project, opened);
            Assert.Contains(project.RootItem, tree);
            // Under the root item of a SketchProject, Screen is the only available child type in
            // this assembly.
            Assert.Equal(new[] { typeof(Screen) }, ProjectItem.GetAvailableChildren(typeof(ProjectRootItem), project, typeof(Screen).Assembly));
            // A project type whose id was not accepted at Init makes CreateProject throw.
            Assert.Throws<InvalidOperationException>(() => ProjectsFactory.CreateProject("Other", "folder", typeof(ForeignProject)));
        }
    }
}
