/*
 * Tests the WinX library's marker parsing and marker equality, how content tracks its changes, and
 * the document storage's edit-copy cycle, using an in-memory file store and Moq stubs for kernel
 * services. MemoryStorage keys each file by storage type, folder and file name, so a test can
 * write into its Files dictionary to play the user's edits and read it back to check where the
 * storage put documents. The document tests first call DocumentStorageComparingByContent, which
 * puts a byte-comparing hash mock into the static Kernel.HashUtils before it builds the storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.Library.Interfaces.Utils;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.WinXLibrary
{
    /// <summary>The platform's file storage as the app hands it in, kept in memory.</summary>
    class MemoryStorage : ILocalStorage
    {
        /// <summary>
        /// The key is (storage type, folder, file name). Tests build the same tuples to plant or
        /// check files, e.g. (StorageType.LocalStorage, "Docs\\Online", "&lt;guid&gt;.pdf").
        /// </summary>
        public readonly Dictionary<(StorageType, string, string), byte[]> Files = new Dictionary<(StorageType, string, string), byte[]>();

        /// <summary>
        /// Overwrites any file already under the key and always reports success.
        /// </summary>
        public Task<bool> Save(byte[] data, string fileName, string folderName, StorageType storage)
        {
            Files[(storage, folderName, fileName)] = data;
            return Task.FromResult(true);
        }

        /// <summary>
        /// An unknown key gives null instead of an exception.
        /// </summary>
        public Task<byte[]> Restore(string fileName, string folderName, StorageType storage) =>
            Task.FromResult(Files.TryGetValue((storage, folderName, fileName), out var data) ? data : null);

        /// <summary>
        /// Deleting a file that is not there is no error.
        /// </summary>
        public Task DeleteFile(string fileName, string folderName, StorageType storage) =>
            Task.FromResult(Files.Remove((storage, folderName, fileName)));

        /// <summary>
        /// Returns the names in exactly this folder and storage type, as a list built at the time
        /// of the call.
        /// </summary>
        public Task<IList<IFileItem>> GetFileList(string folderName, StorageType storage) =>
            Task.FromResult<IList<IFileItem>>(Files.Keys.Where(k => k.Item1 == storage && k.Item2 == folderName)
                .Select(k => (IFileItem)new FileItem { FileName = k.Item3, FolderName = folderName }).ToList());

        /// <summary>
        /// These members throw NotSupportedException, so any test that reaches them fails.
        /// </summary>
        public Task DeleteFolderContents(string folderName, StorageType storage) => throw new NotSupportedException();
        public Task LaunchFile(string fileName, string folderName, StorageType storage) => throw new NotSupportedException();
        public Task<string> GetFileURI(string fileName, string folderName, StorageType storage) => throw new NotSupportedException();
        public Task LaunchURI(string uri) => throw new NotSupportedException();
    }

    public class LibraryTests
    {
        [Fact]
        public void SmartMarkerCodeGivesLocationMarkersThenIdMarkers()
        {
            // The code holds an ID, a named LLA with three values, an LLA with only two values and
            // an empty ID. Only two markers are expected, so the two-value LLA and the empty ID
            // give none. The LLA marker comes first even though its ID appears first in the text.
            var code = "<CYVIVEX><ID Name=\"Pump\">P-101</ID><LLA Name=\"Hall 2\">47.07; 15.43; 353.5</LLA><LLA>1;2</LLA><ID/></CYVIVEX>";

            Assert.True(MarkerManager.TryTextIsSmartMarker(code, out var markers));

            Assert.Equal(2, markers.Count);
            var lla = Assert.IsType<LLAMarker>(markers[0]);
            // The values "47.07; 15.43; 353.5", with spaces after the semicolons, become Latitude,
            // Longitude and Altitude in that order.
            Assert.Equal(("Hall 2", 47.07, 15.43, 353.5), (lla.Name, lla.Latitude, lla.Longitude, lla.Altitude));
            var id = Assert.IsType<IdMarker>(markers[1]);
            Assert.Equal(("Pump", "P-101"), (id.Name, id.ID));
        }

        /// <summary>
        /// The cases are plain text, a leading space before the root tag, an LLA with two values,
        /// and non-numeric coordinates next to an empty ID.
        /// </summary>
        [Theory]
        [InlineData("P-101")]
        [InlineData(" <CYVIVEX><ID>P-101</ID></CYVIVEX>")]
        [InlineData("<CYVIVEX><LLA>47.07;15.43</LLA></CYVIVEX>")]
        [InlineData("<CYVIVEX><LLA>north;east;up</LLA><ID></ID></CYVIVEX>")]
        public void CodesWithoutAValidMarkerAreNoSmartMarkers(string code)
        {
            Assert.False(MarkerManager.TryTextIsSmartMarker(code, out _));
        }

        [Fact]
        public void AuthenticationMarkersAreEqualByTheirIdButNeverEqualAnIdMarker()
        {
            // The name does not count for equality: a named and an unnamed marker with ID "A1" are
            // equal. The same ID in a different marker type is not.
            Assert.Equal(new AuthenticationMarker("Badge", "A1"), new AuthenticationMarker("A1"));
            Assert.False(new AuthenticationMarker("A1").Equals(new IdMarker("A1")));
        }

        [Fact]
        public void IdMarkersWithTheSameIdAreOneEntryInAHashSet()
        {
            // Both markers are added, but they count as equal by ID, so the set keeps one entry
            // and the differing name is ignored.
            Assert.Single(new HashSet<IdMarker> { new IdMarker("Pump", "P-101"), new IdMarker("P-101") });
        }

        [Fact]
        public void LocationMarkersWithTheSameCoordinatesAreOneEntryInAHashSet()
        {
            // Only the three coordinates decide equality. "Gate" and "Hall 2" at the same position
            // give one set entry.
            Assert.Single(new HashSet<LLAMarker> { new LLAMarker("Gate", 47.07, 15.43, 353.5), new LLAMarker("Hall 2", 47.07, 15.43, 353.5) });
        }

        [Fact]
        public void ContentIsChangedByItsPropertiesUnlessAProcessorBlocksTheUpload()
        {
            Kernel.Kernel.DataProvider = null;
            var content = Session.Create(Session.Definition("Pump", new Guid[0], ("NAME", PropertyTypes.String)), "Pump");
            var name = (Property<string>)content.RawProperties.Single();
            // After CloseInitMode the content reports no change until a property value is set.
            name.CloseInitMode();
            Assert.False(content.Changed());

            name.Value = "P-101";
            Assert.True(content.Changed());

            // While it is not cached, the flag gathered from the change notifications counts.
            Assert.True(content.SetCacheState(CacheState.NotCached));
            // In the NotCached state, clearing IsChanged makes Changed false. OnContentChanged
            // sets it again.
            content.IsChanged = false;
            Assert.False(content.Changed());
            content.OnContentChanged();
            Assert.True(content.Changed());

            // One processor answering true to BlockUploadOfChangesToService makes Changed return
            // false, even though the content was marked changed above.
            var blocking = new Mock<IClassificationProcessor>();
            blocking.Setup(p => p.BlockUploadOfChangesToService()).Returns(true);
            content.SetClassificationProcessors(new[] { blocking.Object });
            Assert.False(content.Changed());
        }

        [Fact]
        public async Task DocumentStorageKeepsEditCopiesApartUntilTheyAreUploaded()
        {
            var files = new MemoryStorage();
            var storage = DocumentStorageComparingByContent(files);
            var saved = new List<bool>();
            storage.DocumentSaved += (info, success) => saved.Add(success);
            var doc = new DocumentInfo { DocumentID = Guid.NewGuid(), FileEnding = "pdf" };
            // The stored file name is the document GUID, a dot and FileEnding. The storage keeps
            // it in LocalStorage under "Docs\\Online", built from the root folder "Docs".
            string name = doc.DocumentID + ".pdf";

            await storage.SaveDocument(doc, new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2 }, files.Files[(StorageType.LocalStorage, "Docs\\Online", name)]);
            // A fresh edit copy has the same bytes as the stored document, so the byte-comparing
            // hash mock reports it unchanged.
            Assert.True(await storage.CreateCopyForEdit(doc));
            Assert.False(await storage.CheckIsDocumentChanged(doc));

            // The user edits the copy; a file in the edit folder that is no document is passed over.
            files.Files[(StorageType.PublicLibrary, "Edit", name)] = new byte[] { 9 };
            // notes.txt has no document GUID as its name, so the scan must skip it without error.
            files.Files[(StorageType.PublicLibrary, "Edit", "notes.txt")] = new byte[] { 0 };
            await storage.CheckForChangedDocuments();
            Assert.Equal(new[] { doc.DocumentID }, storage.GetChangedDocuments());
            Assert.True(await storage.CheckIsDocumentChanged(doc));
            // While the edit copy differs, LoadDocument returns the copy's bytes {9} and not the
            // stored {1, 2}.
            Assert.Equal(new byte[] { 9 }, await storage.LoadDocument(doc));

            // On upload, the edited bytes replace the stored document, the edit copy is deleted
            // and the changed list is emptied.
            await storage.OnDocumentFileUploaded(doc);

            Assert.Equal(new byte[] { 9 }, files.Files[(StorageType.LocalStorage, "Docs\\Online", name)]);
            Assert.False(files.Files.ContainsKey((StorageType.PublicLibrary, "Edit", name)));
            Assert.Empty(storage.GetChangedDocuments());
            // Exactly one DocumentSaved event, with success true, is raised over the whole save,
            // edit and upload sequence.
            Assert.Equal(new[] { true }, saved);
        }

        [Fact]
        public async Task ARescanAfterTheEditIsRevertedFindsNoChangedDocument()
        {
            var files = new MemoryStorage();
            var storage = DocumentStorageComparingByContent(files);
            var doc = new DocumentInfo { DocumentID = Guid.NewGuid(), FileEnding = "pdf" };
            await storage.SaveDocument(doc, new byte[] { 1, 2 });
            Assert.True(await storage.CreateCopyForEdit(doc));
            files.Files[(StorageType.PublicLibrary, "Edit", doc.DocumentID + ".pdf")] = new byte[] { 9 };
            await storage.CheckForChangedDocuments();
            Assert.True(storage.IsDocumentChanged(doc));

            // The user takes the edit back: the copy equals the stored document again.
            files.Files[(StorageType.PublicLibrary, "Edit", doc.DocumentID + ".pdf")] = new byte[] { 1, 2 };
            await storage.CheckForChangedDocuments();

            // The second scan clears the changed state it set in the first scan.
            Assert.False(storage.IsDocumentChanged(doc));
            Assert.Empty(storage.GetChangedDocuments());
        }

        // Document storage whose hash check compares the files' bytes.
        static DocumentStorage DocumentStorageComparingByContent(MemoryStorage files)
        {
            // Mock.Of creates the stub and Mock.Get sets up AreHashEqual. Null on either side
            // counts as unequal, and {1, 2} against {9} is false.
            Kernel.Kernel.HashUtils = Mock.Of<IHashUtils>();
            Mock.Get(Kernel.Kernel.HashUtils).Setup(h => h.AreHashEqual(It.IsAny<byte[]>(), It.IsAny<byte[]>()))
                .Returns<byte[], byte[]>((a, b) => a != null && b != null && a.SequenceEqual(b));
            return new DocumentStorage(files, "Docs");
        }
    }
}
