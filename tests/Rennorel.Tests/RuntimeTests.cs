/*
 * Tests runtime services: the persisted recent-documents list, the TypeMetadata registry and its
 * listeners, undo/redo stacks, SavingService with a formator that counts saves, and
 * Formator.BuildFilterString. Most of these services are static and shared, so the tests run one
 * at a time.
 */
using System;
using System.IO;
using System.Linq;
using Rennorel.Runtime;
using Rennorel.Runtime.Documents;
using Rennorel.Runtime.IO;
using Xunit;

namespace Rennorel.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void RecentDocumentsAreStoredAndReadBackCappedAtEightWithTheReopenedOneInFront()
        {
            TestHome.Ensure();
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rennorel"));
            // Nine entries, p0 to p8, each added in front; the cap of eight drops p0, the oldest.
            for (int i = 0; i < 9; i++)
            {
                RecentDocumentsService.AddNew(new RecentDocumentItem() { FullPath = "p" + i, Name = "n" + i });
            }
            // Adding p3 again moves the existing p3 entry to the front instead of adding a second
            // one.
            RecentDocumentsService.AddNew(new RecentDocumentItem() { FullPath = "p3" });
            RecentDocumentsService.SaveList();

            RecentDocumentsService.LoadList();

            Assert.Equal(new[] { "p3", "p8", "p7", "p6", "p5", "p4", "p2", "p1" }, RecentDocumentsService.RecentDocs.Select(d => d.FullPath));
            // The name of the entry after p3 is read back, so names survive SaveList and LoadList.
            Assert.Equal("n8", RecentDocumentsService.RecentDocs[1].Name);
        }

        class Settings : TypeMetadataItem
        {
            int size;
            /// <summary>
            /// The setter raises OnPropertyChanged, which is how registered listeners learn of the
            /// change.
            /// </summary>
            public int Size { get { return size; } set { size = value; OnPropertyChanged("Size"); } }
        }

        class Listener : ITypeMetadataChangedListener
        {
            public int Registrations;
            public string Changed;
            public void Registered() { Registrations++; }
            void ITypeMetadataChangedListener.Changed(TypeMetadataItem item, string propertyName) { Changed = propertyName; }
        }

        [Fact]
        public void TypeMetadataIsFoundByOwnerAndByItemTypeAndTellsListenersOfChanges()
        {
            var settings = new Settings();
            var formats = new SaveableDocumentMetadataItem();
            TypeMetadata.RegisterMetadata(typeof(RuntimeTests), settings);
            // Both items are registered under one owner type and are told apart by their item
            // type.
            TypeMetadata.RegisterMetadata(typeof(RuntimeTests), formats);
            var listener = new Listener();
            TypeMetadata.RegisterListenerForType(typeof(RuntimeTests), listener);

            Assert.Same(settings, TypeMetadata.GetMetadata<Settings>(typeof(RuntimeTests)));
            Assert.Same(formats, TypeMetadata.GetMetadata(typeof(RuntimeTests), typeof(SaveableDocumentMetadataItem)));
            // An owner type that has no registered items gives null.
            Assert.Null(TypeMetadata.GetMetadata(typeof(string), typeof(Settings)));
            Assert.Contains(settings, TypeMetadata.GetMetadataByType<Settings>());
            // Registered is called once, when the listener is added for the type.
            Assert.Equal(1, listener.Registrations);

            settings.Size = 5;
            Assert.Equal("Size", listener.Changed);
            TypeMetadata.UnregisterListenerForType(typeof(RuntimeTests), listener);
            listener.Changed = null;
            // Once the listener is unregistered, this change does not reach it.
            settings.Size = 6;
            Assert.Null(listener.Changed);
        }

        class AddOne : Command
        {
            public int Value;
            public override void Execute() { Value++; }
            public override void Undo() { Value--; }
            public override void Redo() { Value++; }
        }

        [Fact]
        public void UndoAndRedoMoveCommandsBetweenTheStacksAndANewCommandEndsTheRedoHistory()
        {
            var service = new UndoRedoService();
            var first = new AddOne();
            service.Execute(first);
            // One command instance can be run twice. Value becomes 2 and the instance sits twice
            // on the undo stack.
            service.Execute(first);
            service.Undo();
            Assert.Equal(1, first.Value);
            Assert.True(service.CanRedo);

            service.Redo();
            Assert.Equal(2, first.Value);
            service.Undo();
            // Trace: undo and redo leave first once on the undo stack with Value 1. The new
            // command is pushed after it, giving a count of 2, and the redo stack is cleared.
            service.Execute(new AddOne());
            Assert.False(service.CanRedo);
            Assert.Equal(2, service.UndoCommands.Count);
        }

        class Document : ISaveableDocument
        {
            public bool Modified { get; set; }
            public Formator SelectedFormator { get; set; }
            public string Path { get; set; }
        }

        class CountingFormator : Formator
        {
            public int Saves;
            public override string Extension { get { return "x"; } }
            public override string FilterString { get { return "X|*.x"; } }
            /// <summary>
            /// Counts every save the formator makes.
            /// </summary>
            protected override void SaveOverride(ISaveableDocument document, string path) { Saves++; }
        }

        [Fact]
        public void SavingServiceAsksOnlyForNeverSavedDocumentsAndResavesTheOthersOnTheirPath()
        {
            SavingService.ClearChangedDocuments();
            var formator = new CountingFormator();
            var document = new Document();
            // Marking the document changed sets Modified. With no Path yet, it is listed among the
            // documents never saved.
            SavingService.SetDocumentToChangedTable(document);
            Assert.True(document.Modified);
            Assert.Same(document, SavingService.GetYetUnsavedDocuments().Single());

            // Saving with an explicit path clears the changed state.
            SavingService.Save(document, formator, "a.x");
            Assert.False(SavingService.IsSomethingChanged);

            SavingService.SetDocumentToChangedTable(document);
            // The document now has a Path, so it is no longer among the never-saved documents even
            // though it changed again.
            Assert.Empty(SavingService.GetYetUnsavedDocuments());
            // SaveAll saves it again on its own path with the same formator, so there are two
            // saves and Path stays "a.x".
            SavingService.SaveAll();
            Assert.Equal(2, formator.Saves);
            Assert.Equal("a.x", document.Path);
            Assert.False(SavingService.IsSomethingChanged);
        }

        [Fact]
        public void FilterStringJoinsTheFormatorsEntries()
        {
            // Each formator's FilterString is joined with "|".
            Assert.Equal("X|*.x|X|*.x", Formator.BuildFilterString(new Formator[] { new CountingFormator(), new CountingFormator() }));
        }
    }
}
