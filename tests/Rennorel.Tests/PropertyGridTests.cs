/*
 * Checks that a value set through UndoRedoService on a property grid item linked to several
 * elements is undone to each element's own earlier value. The shared factory must have a project
 * open; one is created only if none is open yet, since another test may already have opened one.
 */
using Rennorel.Projects;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.PropertyGrid.Cmds;
using Rennorel.Runtime;
using Xunit;

namespace Rennorel.Tests
{
    public class PropertyGridTests
    {
        public class Element
        {
            public int Size { get; set; }
        }

        /// <summary>
        /// A value set on a selection of several elements is undone to each element's own value.
        /// </summary>
        [Fact]
        public void UndoingAChangeOnASelectionGivesEachElementItsOwnValueBack()
        {
            ProjectsTests.InitFactory();
            if (!ProjectsFactory.IsAnyProjectOpened)
            {
                ProjectsFactory.CreateProject("Shop", "folder", typeof(ProjectsTests.SketchProject));
            }
            Element small = new Element() { Size = 1 }, large = new Element() { Size = 5 };
            // ItemLinkPropertyName names the property read and written on each linked element.
            PropertyGridItem selection = new PropertyGridItem() { ItemLinkPropertyName = "Size" };
            selection.ItemLinkColl.Add(small);
            selection.ItemLinkColl.Add(large);
            UndoRedoService service = new UndoRedoService();

            service.Execute(new PublicPropertyChangedCommand(selection, "Size", 3));
            Assert.Equal(new[] { 3, 3 }, new[] { small.Size, large.Size });

            service.Undo();
            // The elements get back 1 and 5, not one shared earlier value.
            Assert.Equal(new[] { 1, 5 }, new[] { small.Size, large.Size });
        }
    }
}
