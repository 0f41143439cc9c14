using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Runtime.Serialization;
using Xunit;

namespace Rennorel.Tests
{
    /// <summary>
    /// The parts of a .dhsketch save and open that run without WPF: the annotations file
    /// (annots.db) and a changelog entry.
    /// </summary>
    public class ProjectModelTests
    {
        static void CallAnnotationsDB(string method, params object[] args)
        {
            typeof(AnnotationsDB).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        [Fact]
        public void AnnotationFieldsAreSavedAndReadBackByANewProject()
        {
            // A new project starts with the default fields; the user adds one.
            AnnotationsDB.Clear();
            CallAnnotationsDB("InitAnnotationsDB");
            AnnotationsDB.Fields.Add(new AnnotationDataColumn("Owner", typeof(AnnotationItem)) { ValueType = typeof(string) });

            MemoryStream annotsDb = new MemoryStream();
            CallAnnotationsDB("SaveToHdd", annotsDb);

            // Opening: the project starts (default fields), then annots.db replaces them.
            AnnotationsDB.Clear();
            CallAnnotationsDB("InitAnnotationsDB");
            CallAnnotationsDB("LoadFromHddVersion_1_0", new MemoryStream(annotsDb.ToArray()));

            Assert.Equal(new[] { "Description", "Status", "Release Date", "Owner" }, AnnotationsDB.Fields.Select(f => f.ColumnName));
            Assert.Equal(new[] { typeof(string), typeof(ObservableCollection<string>), typeof(DateTime), typeof(string) }, AnnotationsDB.Fields.Select(f => f.ValueType));
            Assert.Equal(new[] { "To approve", "Approved" }, (ObservableCollection<string>)AnnotationsDB.Fields[1].ValuesCollection);

            // The loaded fields are the store's columns: an item gets a value in each of them.
            object item = new object();
            AnnotationsDB.AddNewObject(item);
            AnnotationsDB.SetObjectAnnotations(item, "text", "Approved", new DateTime(2012, 7, 8), "me");
            Assert.Equal(new object[] { "text", "Approved", new DateTime(2012, 7, 8), "me" },
                AnnotationsDB.GetObjectAnnotations(item).ItemArray.OfType<AnnotationItem>().Select(a => a.Value));
            AnnotationsDB.Clear();
        }

        [Fact]
        public void ChangelogEntryKeepsNameContentAndDateThroughItsSerializedInfo()
        {
            // ChangelogPage itself (a WFItem) needs WPF, so the entry's own info is written and
            // read back, as the page does for each entry under "changelogitems".
            ChangelogItem saved = new ChangelogItem() { Name = "me", Content = "first draft", Date = new DateTime(2012, 7, 8) };
            MemoryStream stream = new MemoryStream();
            SerializationInfo.Serialize(saved.GetObjectInfo(), stream);
            stream.Position = 0;

            ChangelogItem loaded = new ChangelogItem();
            loaded.SetObjectInfo_Version_1_0(SerializationInfo.Deserialize(stream));

            Assert.Equal("me", loaded.Name);
            Assert.Equal("first draft", loaded.Content);
            Assert.Equal(new DateTime(2012, 7, 8), loaded.Date);
        }
    }
}
