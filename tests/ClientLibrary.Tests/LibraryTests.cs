using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Logging;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Library;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Interfaces.Utils;
using Moq;
using Xunit;
using KernelLocator = CYVIVEX.Kernel.Kernel;
using Timer = CYVIVEX.WinX.Library.Timer;

namespace CYVIVEX.Tests.ClientLibrary
{
    public class LibraryTests
    {
        /// <summary>A classification as 017 writes them: a GUID over the collectable base.</summary>
        class PumpClassification : CollectableClassification
        {
            /// <summary>
            /// Static and random per run, so every PumpClassification instance and every content
            /// built by Content(true) share this one GUID.
            /// </summary>
            public static readonly Guid GUID = Guid.NewGuid();
            public PumpClassification(string sessionId) : base(sessionId) { }
            public override Guid ClassificationUID => GUID;
        }

        static readonly ObjectFactory Factory = new ObjectFactory();

        /// <summary>
        /// Builds a content object whose meta definition has a single TEXT property called "Name",
        /// with one property instance for it. The meta definition lists PumpClassification.GUID
        /// only when classified is true, which is what FullfilledBy checks in the classification
        /// tests.
        /// </summary>
        static WinXContent Content(bool classified, string sessionId = null)
        {
            var meta = new MetaDefinition { UID = Guid.NewGuid() };
            if (classified)
                meta.AddClassification(PumpClassification.GUID);
            var name = new MetaProperty { UID = Guid.NewGuid(), Name = "Name", PropertyType = PropertyTypes.TEXT };
            meta.AddMetaProperty(name);
            var content = new WinXContent(Guid.NewGuid(), 1, meta, sessionId);
            content.AddPropertyValue(Factory.CreatePropertyInstance<string>(name));
            return content;
        }

        [Fact]
        public void SmartMarkerCodeGivesLocationAndIdMarkers()
        {
            // Holds three elements: an ID, an LLA with three values, and an LLA with only two
            // values. The test expects two markers, so the two-value LLA is dropped.
            var code = "<CYVIVEX><ID Name=\"Pump\">P-101</ID><LLA Name=\"Hall 2\">47.07; 15.43; 353.5</LLA><LLA>1;2</LLA></CYVIVEX>";

            Assert.True(MarkerManager.TryTextIsSmartMarker(code, out var markers));

            Assert.Equal(2, markers.Count);
            // The test expects the location marker before the ID marker, although the ID comes
            // first in the XML.
            var lla = Assert.IsType<LLAMarker>(markers[0]);
            // The expected marker has an empty name but still equals the parsed one named "Hall
            // 2", so marker equality compares coordinates, not names.
            Assert.Equal(new LLAMarker("", 47.07, 15.43, 353.5), lla);
            Assert.Equal("Hall 2", lla.Name);
            var id = Assert.IsType<IdMarker>(markers[1]);
            Assert.Equal(("Pump", "P-101"), (id.Name, id.ID));

            // Round trip: the code made by CreateIdMarker must parse back to a single ID marker
            // carrying the same ID.
            Assert.True(MarkerManager.TryTextIsSmartMarker(MarkerManager.CreateIdMarker("A1"), out markers));
            Assert.Equal("A1", ((IdMarker)markers.Single()).ID);
        }

        [Fact]
        public void LocationMarkerCodeReadsBackOnADecimalCommaDevice()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE formats 47.5 as "47,5". The test checks that ToString(true) and the parser
            // agree on the number format whatever the thread culture is.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var code = new LLAMarker("Gate", 47.5, 15.25, 350.5).ToString(true);

                Assert.True(MarkerManager.TryTextIsSmartMarker(code, out var markers));
                Assert.Equal(new LLAMarker("", 47.5, 15.25, 350.5), markers.Single());
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave later tests on this
                // thread running under de-DE.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LocationMarkersWithTheSameCoordinatesAreOneEntryInAHashSet()
        {
            // The two markers differ only in name, so equal hash codes and equality leave one
            // entry in the set.
            Assert.Single(new HashSet<LLAMarker> { new LLAMarker("Gate", 47.07, 15.43, 353.5), new LLAMarker("Hall 2", 47.07, 15.43, 353.5) });
        }

        [Theory]
        [InlineData("P-101")]
        [InlineData("<cyvivex><ID>P-101</ID></cyvivex>")]
        [InlineData("<CYVIVEX><LLA>47.07;15.43</LLA></CYVIVEX>")]
        [InlineData("<CYVIVEX><LLA>north;east;up</LLA><ID></ID></CYVIVEX>")]
        public void CodesWithoutAValidMarkerAreNoSmartMarkers(string code)
        {
            // Cases, in order: plain text with no XML; a lowercase root element; an LLA with only
            // two values; and a non-numeric LLA together with an empty ID. None of them yields a
            // marker.
            Assert.False(MarkerManager.TryTextIsSmartMarker(code, out _));
        }

        [Fact]
        public void BrokenMarkerXmlIsNoSmartMarker()
        {
            Assert.False(MarkerManager.TryTextIsSmartMarker("<CYVIVEX><ID>P-101</CYVIVEX>", out var markers));
            // Beyond returning false, malformed XML (the ID element is never closed) leaves the
            // out list null rather than empty.
            Assert.Null(markers);
        }

        [Fact]
        public void ClassificationIsFulfilledByContentWhoseMetaDefinitionListsIt()
        {
            var cls = new PumpClassification(null);
            WinXContent pump = Content(true), other = Content(false);

            Assert.True(cls.FullfilledBy(pump));
            Assert.False(cls.FullfilledBy(other));
            Assert.False(cls.FullfilledBy(null));
            // Content created from a UID alone has no meta definition to list the classification,
            // so it does not count as fulfilling it.
            Assert.False(cls.FullfilledBy(new WinXContent(Guid.NewGuid())));
            // DefinedBy keeps only definitions that list the classification; the null entry is
            // skipped without throwing.
            Assert.Equal(new[] { pump.MetaDefinition }, cls.DefinedBy(new[] { pump.MetaDefinition, other.MetaDefinition, null }));
            Assert.Equal(new[] { pump }, cls.FullfilledBy<WinXContent>(new IWinXContent[] { pump, other }));
        }

        [Fact]
        public void ClearingTheCacheKeepsAnEditThatIsNotSavedYet()
        {
            var content = Content(true);
            var name = (Property<string>)content.RawProperties.Single();
            // The property leaves init mode before the value is set, so the value below is an edit
            // on an initialised property.
            name.CloseInitMode();
            name.Value = "P-101";

            // The edit was never saved, and it must survive the cache being cleared.
            content.ClearCache();

            Assert.Equal("P-101", ((Property<string>)content.RawProperties.Single()).Value);
        }

        [Fact]
        public void UpdateWithoutDatabaseInteractionHandsEditsToTheSuccessorWithoutSavingOrCommitting()
        {
            string session = Guid.NewGuid().ToString();
            var provider = new Mock<IDataProvider>();
            provider.SetupGet(p => p.SessionId).Returns(session);
            // The provider and the sync manager report the same session id as the content, so the
            // content can find both through the kernel.
            KernelLocator.SetDataProvider(provider.Object);
            var sync = new Mock<ISyncManager>();
            sync.SetupGet(s => s.SessionId).Returns(session);
            KernelLocator.SetSyncManager(sync.Object);
            var local = Content(true, session);
            var name = (Property<string>)local.RawProperties.Single();
            name.CloseInitMode();
            name.Value = "P-101";
            // Same UID and meta definition as the local object, with 2 where the local object has
            // 1, and a fresh, empty Name property.
            var successor = new WinXContent(local.UID, 2, local.MetaDefinition, session);
            successor.AddPropertyValue(Factory.CreatePropertyInstance<string>(name.MetaProperty));

            // The final argument is true, the case named by the test. The edit must reach the
            // successor while SaveLocally and Commit are never called.
            local.OnUpdated(successor, local.UID, true);

            Assert.Equal("P-101", ((Property<string>)successor.RawProperties.Single()).Value);
            provider.Verify(p => p.SaveLocally(It.IsAny<IWinXContent>(), It.IsAny<bool>()), Times.Never());
            sync.Verify(s => s.Commit(It.IsAny<IWinXContent>(), It.IsAny<bool>()), Times.Never());
        }

        [Fact]
        public void CollectableClassificationKeepsEachInstanceOnce()
        {
            var cls = new PumpClassification(null);
            WinXContent a = Content(true), b = Content(true);
            cls.RegisterInstance(a);
            // Registering the same instance twice must keep only one entry.
            cls.RegisterInstance(a);
            cls.RegisterInstance(b);
            // Taken before DeRegisterInstance. The test expects it to still hold both UIDs
            // afterwards. Both sides are sorted because the order of Instances() is not relied on.
            var before = cls.Instances();

            cls.DeRegisterInstance(a);

            Assert.Equal(new[] { a.UID, b.UID }.OrderBy(g => g), before.OrderBy(g => g));
            Assert.Equal(new[] { b.UID }, cls.Instances());
            cls.Reset();
            Assert.Empty(cls.Instances());
        }

        [Fact]
        public void ClassificationReadsAndWritesPropertyValuesByName()
        {
            var content = Content(true);
            var validated = new DateTime(2026, 1, 2);

            // The last argument becomes the property's ValidationTS, as the assertion on
            // RawProperties shows.
            Assert.True(BaseClassification.TrySetValue(content, "P-101", "Name", validated));
            Assert.True(new PumpClassification(null).TryGetValue(content, "Name", out string name));

            Assert.Equal("P-101", name);
            Assert.Equal(validated, content.RawProperties.Single().ValidationTS);
            // The Name property holds a string, so asking for an int fails instead of converting.
            Assert.False(BaseClassification.TryGetValue(content, out int wrongType, "Name"));
            Assert.False(BaseClassification.TrySetValue(content, "x", "Missing"));
        }

        [Fact]
        public void KernelHandsOutProviderAndClassificationManagerPerSession()
        {
            string session = Guid.NewGuid().ToString();
            var manager = new Mock<IClassificationManager>().Object;
            var provider = new Mock<IDataProvider>();
            provider.SetupGet(p => p.SessionId).Returns(session);
            provider.Setup(p => p.GetClassificationManager()).Returns(manager);

            KernelLocator.SetDataProvider(provider.Object);

            Assert.Same(provider.Object, KernelLocator.GetDataProvider(session));
            // A classification finds its manager through the provider registered for its session.
            // An unknown session gives null rather than throwing.
            Assert.Same(manager, new PumpClassification(session).ClassificationManager);
            Assert.Same(provider.Object, Content(true, session).DataProvider);
            Assert.Null(KernelLocator.GetDataProvider(Guid.NewGuid().ToString()));
            Assert.Null(new PumpClassification(Guid.NewGuid().ToString()).ClassificationManager);
            // Registering a provider whose session already has one throws ArgumentException.
            Assert.Throws<ArgumentException>(() => KernelLocator.SetDataProvider(provider.Object));
        }

        [Fact]
        public void HierarchyTextOfASessionObjectNamesItsParents()
        {
            string session = Guid.NewGuid().ToString();
            var plant = new WinXContent(Guid.NewGuid(), session) { DisplayStrings = new[] { "Plant" } };
            var pump = new WinXContent(Guid.NewGuid(), session) { DisplayStrings = new[] { "Pump" } };
            // The pump's only parent is the plant. The mocked provider below resolves both UIDs,
            // so the walk up the parents can load each object.
            pump.ParentUIDs.Add(plant.UID);
            var provider = new Mock<IDataProvider>();
            provider.SetupGet(p => p.SessionId).Returns(session);
            provider.Setup(p => p.GetLocalContentObject(plant.UID)).Returns(plant);
            provider.Setup(p => p.GetLocalContentObject(pump.UID)).Returns(pump);
            KernelLocator.SetDataProvider(provider.Object);

            // Trace: pump has parent plant, so the text lists plant and then pump, each preceded
            // by " > ", which gives a leading separator.
            Assert.Equal(" > Plant > Pump", ContentUtils.GetHierarchyText(pump.UID, session));
        }

        [Fact]
        public async Task MemoryDocumentStorageKeepsTheNewestDocuments()
        {
            // The second argument limits storage to two documents.
            IDocumentStorage storage = new DocumentMemoryStorage(null, 2);
            var docs = Enumerable.Range(0, 3).Select(i => new DocumentInfo { DocumentID = Guid.NewGuid(), FileEnding = "pdf" }).ToArray();
            var saved = new List<DocumentInfo>();
            storage.DocumentSaved += (info, success) => { if (success) saved.Add(info); };

            Assert.True(await storage.SaveDocument(docs[0], new byte[] { 0 }));
            await storage.SaveDocument(docs[1], new byte[] { 1 });
            // Overwrites docs[0], so it is among the two newest when docs[2] arrives. docs[1] is
            // the one dropped.
            await storage.SaveDocument(docs[0], new byte[] { 2 });
            await storage.SaveDocument(docs[2], new byte[] { 3 });

            Assert.Null(await storage.LoadDocument(docs[1]));
            Assert.Equal(new byte[] { 2 }, await storage.LoadDocument(docs[0]));
            Assert.Equal(new byte[] { 3 }, await storage.LoadDocument(docs[2]));
            // DocumentSaved fired for all four successful saves, the overwrite of docs[0]
            // included.
            Assert.Equal(4, saved.Count);
            await storage.DeleteDocument(docs[0]);
            Assert.Null(await storage.LoadDocument(docs[0]));
        }

        [Fact]
        public async Task ARescanAfterTheEditIsRevertedFindsNoChangedDocument()
        {
            var doc = new DocumentInfo { DocumentID = Guid.NewGuid(), FileEnding = "pdf" };
            string name = doc.DocumentID + ".pdf";
            byte[] edit = { 9 };
            var files = new Mock<ILocalStorage>();
            files.Setup(f => f.GetFileList(DocumentStorage.EditFolderName, StorageType.PublicLibrary)).ReturnsAsync(new List<IFileItem> { Mock.Of<IFileItem>(i => i.FileName == name) });
            // Returns a lambda, so every scan reads the current value of edit. Reassigning edit
            // later changes what the next scan sees.
            files.Setup(f => f.Restore(name, DocumentStorage.EditFolderName, StorageType.PublicLibrary)).ReturnsAsync(() => edit);
            files.Setup(f => f.GetFileURI(name, It.IsAny<string>(), StorageType.LocalStorage)).ReturnsAsync("file:///docs/" + name);
            files.Setup(f => f.IsFileAvailable(It.IsAny<string>())).ReturnsAsync(true);
            // The stored copy of the document, which the edited file is compared against.
            files.Setup(f => f.Restore(It.IsAny<Uri>())).ReturnsAsync(new byte[] { 1, 2 });
            KernelLocator.HashUtils = Mock.Of<IHashUtils>();
            // Hashes are compared by byte content here: {9} differs from {1, 2}, and {1, 2} equals
            // {1, 2}.
            Mock.Get(KernelLocator.HashUtils).Setup(h => h.AreHashEqual(It.IsAny<byte[]>(), It.IsAny<byte[]>()))
                .Returns<byte[], byte[]>((a, b) => a != null && b != null && a.SequenceEqual(b));
            var known = Content(false);
            // The document ID resolves to a known content object, so the file found in the edit
            // folder belongs to something the provider has.
            KernelLocator.DataProvider = Mock.Of<IDataProvider>(p => p.GetLocalContentObject(doc.DocumentID) == known);
            var storage = new DocumentStorage(files.Object, "Docs");
            // First scan: the edit {9} differs from the stored {1, 2}, so the document is marked
            // as changed.
            await storage.CheckForChangedDocuments();
            Assert.True(storage.IsDocumentChanged(doc));

            // The user takes the edit back: the copy equals the stored document again.
            edit = new byte[] { 1, 2 };
            // Second scan: the edit now equals the stored bytes, so the earlier changed mark must
            // be cleared rather than kept.
            await storage.CheckForChangedDocuments();

            Assert.False(storage.IsDocumentChanged(doc));
            Assert.Empty(storage.GetChangedDocuments());
        }

        class TempLogConfig : LogConfig
        {
            /// <summary>
            /// A new folder name under the temp path for each instance, so parallel or repeated
            /// runs do not share log files.
            /// </summary>
            public string Folder = Path.Combine(Path.GetTempPath(), "cyvivex-log-" + Guid.NewGuid().ToString("N"));
            public override string LogFolderContainerPath => Folder;
        }

        class ErrorLogger : FileLogger
        {
            /// <summary>
            /// The test expects this name to produce "errors today.log" directly in
            /// SyncLogFolderPath, not a subfolder called errors.
            /// </summary>
            public ErrorLogger() { FileName = "errors/today" + FILE_EXTENSION; }
            /// <summary>
            /// Only Error and higher pass, so the Debug message below must not reach the file.
            /// </summary>
            protected override bool IsLogEventRelevant(EventArgs e) => ((LoggingServiceEventArgs)e).LogLevel >= LogLevel.Error;
            protected override string GetMessageFromLogEvent(EventArgs e) => ((LoggingServiceEventArgs)e).Message;
        }

        [Fact]
        public void FileLoggerAppendsRelevantHubMessagesToTheLogsFolder()
        {
            var config = new TempLogConfig();
            Directory.CreateDirectory(config.Folder);
            KernelLocator.LogConfig = config;
            string file = Path.Combine(config.SyncLogFolderPath, "errors today.log");
            using (new ErrorLogger())
            {
                LoggingHub.Log(this, "first failure", LogLevel.Error);
                LoggingHub.Log(this, "just noise", LogLevel.Debug);
                LoggingHub.Log(this, "second failure", LogLevel.Critical);
                // Waits up to five seconds for both lines before the logger is disposed. The
                // result is not asserted here; the ReadAllLines assertion after the block checks
                // the outcome.
                SpinWait.SpinUntil(() => File.Exists(file) && File.ReadAllLines(file).Length == 2, 5000);
            }

            // Sorted, so the assertion does not depend on the order in which the two lines were
            // written.
            Assert.Equal(new[] { "first failure", "second failure" }, File.ReadAllLines(file).OrderBy(l => l));
            Directory.Delete(config.Folder, true);
        }

        [Fact]
        public void TimerCallsBackEachPeriodUntilCancelled()
        {
            int calls = 0;
            // Interlocked.Increment keeps the count correct when callbacks run on another thread
            // while the test reads calls.
            using (var timer = new Timer(_ => Interlocked.Increment(ref calls), null, 0, 20, true))
            {
                Assert.True(SpinWait.SpinUntil(() => calls >= 3, 5000));
                timer.Cancel();
            }
            int afterCancel = calls;
            Thread.Sleep(100);
            // One extra call after Cancel is allowed, for a callback that had already started when
            // Cancel ran.
            Assert.InRange(calls, afterCancel, afterCancel + 1);
        }

        [Fact]
        public void TimerGoesOnCallingBackAfterACallbackFails()
        {
            int calls = 0;
            // Only the first callback throws; every later one just counts.
            using (var timer = new Timer(_ => { if (Interlocked.Increment(ref calls) == 1) throw new InvalidOperationException("first run fails"); }, null, 0, 20, true))
            {
                // Reaching three calls proves the timer kept running after the exception. If it
                // had stopped, SpinUntil would time out and the assertion would fail.
                Assert.True(SpinWait.SpinUntil(() => calls >= 3, 5000));
            }
        }
    }
}
