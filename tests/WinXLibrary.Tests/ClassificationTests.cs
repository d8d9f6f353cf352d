/*
 * The tests exercise the library's classification-driven managers. They run through a Session
 * helper that builds content objects from classification UIDs and named property values and
 * exposes a Moq mock of the data provider. Each test builds a fresh Session, arranges content and
 * mock setups, and then checks what the managers return or raise through their events, collected
 * by lambdas into lists. The search tests share the Search helper, which keeps whatever result the
 * manager reports while Search runs. Several tests assign managers to static slots on
 * Kernel.Kernel before using them, so those slots are process-wide state shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Scanning;
using CYVIVEX.MRO.Classification;
using CYVIVEX.WinX;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Enum;
using CYVIVEX.WinX.Library.Interfaces;
using CYVIVEX.WinX.MRO;
using CYVIVEX.WinX.Redlining;
using CYVIVEX.WinX.Utility;
using CYVIVEX.WinX.Utility.Scanning;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.WinXLibrary
{
    public class ClassificationTests
    {
        [Fact]
        public void ManagerResolvesTheClassificationsOfAContentObject()
        {
            var session = new Session();
            var cm = session.Classifications;
            // Manual carries both the file-document and the optical-code classification. REMARK is
            // named by neither of them, which makes it the property whose preload flag the later
            // steps can flip.
            var manual = session.Add("Manual", new[] { Session.Uid(cm.GetFileDocumentClassification()), Session.Uid(cm.GetObjectWithOpticalCodeClassification()) },
                ("FILETYPE", "*.pdf;*.txt"), ("BARCODE", "4711"), ("REMARK", "x"));
            var check = session.Add("Check", new[] { TaskClassification.GUID_V2MRO, Session.Uid(cm.GetCheckTaskClassification()) }, ("VALUE", ""));

            // FullfilledBy is true for manual because manual carries the file-document
            // classification UID; check carries only task classifications.
            Assert.True(cm.GetFileDocumentClassification().FullfilledBy(manual));
            Assert.False(cm.GetFileDocumentClassification().FullfilledBy(check));
            // The FILETYPE pattern list "*.pdf;*.txt" yields the ending "pdf": the first pattern
            // with its wildcard prefix removed.
            Assert.Equal("pdf", cm.GetFileDocumentClassification().GetDocumentInfo(manual).FileEnding);
            // Instances returns only manual, the one content object in this session that carries
            // the optical-code classification.
            Assert.Equal(new[] { manual.UID }, cm.GetObjectWithOpticalCodeClassification().Instances());
            Assert.Same(cm.GetCheckTaskClassification(), cm.GetTaskClassification(check));
            // Manual carries no task classification, yet it still resolves to the general task
            // classification object rather than the check-task one.
            Assert.Same(cm.GetTaskClassification(), cm.GetTaskClassification(manual));
            // The properties a fulfilled classification names are marked.
            Assert.Equal(new[] { true, true, false }, new[] { "FILETYPE", "BARCODE", "REMARK" }.Select(p => manual[p].IsPreloadProperty == true));

            // REMARK is set to preload by hand so that MarkClassificationProperties has to reset
            // it. The flipped dictionary maps each content UID to the properties whose flag
            // changed: manual's REMARK only, and no entry for check.
            manual["REMARK"].IsPreloadProperty = true;
            cm.MarkClassificationProperties(new IWinXContent[] { manual, check }, out var flipped);
            Assert.Equal(new[] { manual["REMARK"] }, flipped.Single(f => f.Key == manual.UID).Value);
            Assert.False(flipped.ContainsKey(check.UID));
        }

        /// <summary>
        /// Returns the last event raised while Search runs, because each raise overwrites received.
        /// If nothing is raised before Search returns, the result is (null, false), and anything
        /// raised later is not seen.
        /// </summary>
        static (IList<ISearchResult> Results, bool Final) Search(ISearchManager manager, string text)
        {
            (IList<ISearchResult>, bool) received = (null, false);
            // The handler reads the result list and the final flag; the sender and the fourth
            // argument are ignored.
            manager.SearchResultReceived += (s, results, final, t) => received = (results, final);
            manager.Search(text);
            return received;
        }

        [Fact]
        public void FreeTextSearchRanksCodedContentByItsLongestCommonSubsequence()
        {
            var session = new Session();
            var optical = Session.Uid(session.Classifications.GetObjectWithOpticalCodeClassification());
            // Pump matches by QR code and tagged by RFID tag. Sister's barcode differs only in its
            // last digit.
            var pump = session.Add("Pump 7", new[] { optical }, ("QRCODE", "PUMP-4711"));
            var tagged = session.Add("Pump 7 motor", new[] { Session.Uid(session.Classifications.GetObjectWithRFIDCodeClassification()) }, ("RFIDTAG", "PUMP-4711-M"));
            var sister = session.Add("Pump 8", new[] { optical }, ("BARCODE", "PUMP-4712"));
            session.Add("Valve", new[] { optical }, ("QRCODE", "VALVE-0815"));
            // Pump 9 has a matching QRCODE but no classification, and Valve has a different code;
            // neither may appear in the results.
            session.Add("Pump 9", new Guid[0], ("QRCODE", "PUMP-4711"));

            // The lowercase query still scores 100 against "PUMP-4711", so the comparison ignores
            // case.
            var (results, final) = Search(new FreeTextSearchManager(session.Provider.Object), "pump-4711");

            Assert.True(final);
            // Objects found by optical code and by RFID tag; a longer code scores lower.
            Assert.Equal(new[] { pump, tagged, sister }, results.Select(r => r.Content));
            // An exact code match scores the full 100.
            Assert.Equal(100, results[0].Probability);
            // Sister's "PUMP-4712" shares the subsequence "pump-471", 8 of 9 characters. Its score
            // must lie between the default threshold and one below tagged's score. Tagged contains
            // the whole query but has a longer code.
            Assert.InRange(results[2].Probability, FreeTextSearchManager.DEFAULT_FREETEXT_PROBABIILITY_THRESHOLD, results[1].Probability - 1);
        }

        /// <summary>
        /// Only Online mode leaves the locally found result non-final; Offline and Manual report it
        /// as final at once.
        /// </summary>
        [Theory]
        [InlineData(SyncMode.Online, false)]
        [InlineData(SyncMode.Offline, true)]
        [InlineData(SyncMode.Manual, true)]
        public void OpticalCodeSearchAsksTheServerOnlyInFullSync(SyncMode mode, bool offlineIsFinal)
        {
            var session = new Session(mode);
            var pump = session.Add("Pump", new[] { Session.Uid(session.Classifications.GetObjectWithOpticalCodeClassification()) }, ("QRCODE", "4711"));

            var (results, final) = Search(new OpticalCodeSearchManager(session.Provider.Object), "4711");

            // The local pump is found in every mode.
            Assert.Equal(pump, results.Single().Content);
            Assert.Equal(offlineIsFinal, final);
        }

        [Fact]
        public void OpticalCodeScanFindsServerObjectsByQrCodeThenBarcode()
        {
            var session = new Session(SyncMode.FULL);
            var cm = session.Classifications;
            var optical = Session.Uid(cm.GetObjectWithOpticalCodeClassification());
            var local = session.Add("Pump", new[] { optical }, ("QRCODE", "4711"));
            // The scan query object has empty QRCODE and BARCODE. The manager fills them before
            // each server request, and the GetNextContentLevel callback records them at that
            // moment.
            var query = session.Add("Scan query", new[] { Session.Uid(cm.GetOpticalCodeScanQueryClassification()) }, ("QRCODE", ""), ("BARCODE", ""));
            // Motor and Seal are created through Session.Create and reach the manager only as
            // simulated ContentChanged answers.
            var byQr = Session.Create(Session.Definition("Motor", new[] { optical }), "Motor");
            var byBarcode = Session.Create(Session.Definition("Seal", new[] { optical }), "Seal");
            // The manager finds the scan query object among the infrastructure objects returned
            // here.
            session.Provider.Setup(p => p.GetInfrastructureObjects()).Returns(new DataProviderContentResult { ResultList = new IWinXContent[] { query } });
            // Each request answer uses the head of this queue as its Sender. Answer dequeues it,
            // so the second request carries the second id.
            var tasks = new Queue<Guid>(new[] { Guid.NewGuid(), Guid.NewGuid() });
            var asked = new List<(string, string)>();
            // Each request snapshots the query's QRCODE and BARCODE, which lets the test check
            // what the manager asked for in each pass.
            session.Provider.Setup(p => p.GetNextContentLevel(query.UID, null)).Returns(() =>
            {
                asked.Add(((string)query["QRCODE"].GenericValue, (string)query["BARCODE"].GenericValue));
                // LoadData true makes the result pending: the content arrives later through a
                // ContentChanged whose Sender equals this task id.
                return new DataProviderContentResult { LoadData = true, Sender = tasks.Peek() };
            });
            // Raises the provider's ContentChanged event as if the server had answered the given
            // task with the given objects.
            void Answer(Guid task, params IWinXContent[] found) => session.Provider.Raise(p => p.ContentChanged += null,
                session.Provider.Object, new DataProviderContentResult { Sender = task, ResultList = found });
            var received = new List<(string[], bool)>();
            var manager = new OpticalCodeSearchManager(session.Provider.Object);
            manager.SearchResultReceived += (s, r, final, t) => received.Add((r.Select(x => x.Content.DisplayStrings[0]).ToArray(), final));

            manager.Search("4711");
            // This sender matches no pending request, so its Seal must not be counted here.
            Answer(Guid.NewGuid(), byBarcode);           // a late answer to an earlier search
            Answer(tasks.Dequeue(), local, byQr);
            // This answer holds Seal again together with the query object itself. The final report
            // lists Seal once and leaves the query out.
            Answer(tasks.Dequeue(), byBarcode, query);

            // The first pass sets only QRCODE. The barcode pass then puts the same code into
            // BARCODE while QRCODE keeps its value.
            Assert.Equal(new[] { ("4711", ""), ("4711", "4711") }, asked);
            // Only two reports arrive. The first is the local Pump alone, not final. The second
            // merges Pump, Motor and Seal once each and is final.
            Assert.Equal(new[] { (new[] { "Pump" }, false), (new[] { "Pump", "Motor", "Seal" }, true) }, received);
        }

        [Fact]
        public void OpticalCodeScanReportsTheQrCodeHitsWhenTheBarcodePassLoadsNothing()
        {
            var session = new Session(SyncMode.FULL);
            var cm = session.Classifications;
            var query = session.Add("Scan query", new[] { Session.Uid(cm.GetOpticalCodeScanQueryClassification()) }, ("QRCODE", ""), ("BARCODE", ""));
            var byQr = Session.Create(Session.Definition("Motor", new[] { Session.Uid(cm.GetObjectWithOpticalCodeClassification()) }), "Motor");
            session.Provider.Setup(p => p.GetInfrastructureObjects()).Returns(new DataProviderContentResult { ResultList = new IWinXContent[] { query } });
            var task = Guid.NewGuid();
            // The first level request is pending under task. The second returns an empty result
            // with LoadData false, so the barcode pass loads nothing.
            var levels = new Queue<DataProviderContentResult>(new[] { new DataProviderContentResult { LoadData = true, Sender = task }, new DataProviderContentResult() });
            session.Provider.Setup(p => p.GetNextContentLevel(query.UID, null)).Returns(() => levels.Dequeue());
            var received = new List<(string[], bool)>();
            var manager = new OpticalCodeSearchManager(session.Provider.Object);
            manager.SearchResultReceived += (s, r, final, t) => received.Add((r.Select(x => x.Content.DisplayStrings[0]).ToArray(), final));

            manager.Search("4711");
            session.Provider.Raise(p => p.ContentChanged += null, session.Provider.Object, new DataProviderContentResult { Sender = task, ResultList = new IWinXContent[] { byQr } });

            // With no local hits, the first report is empty and not final. The QR answer is then
            // reported as final once the barcode pass has nothing to load.
            Assert.Equal(new[] { (new string[0], false), (new[] { "Motor" }, true) }, received);
        }

        [Fact]
        public void MroStatusRollsUpAndLocksRollDown()
        {
            var session = new Session();
            var mro = new MROManager();
            // The MROManager is placed in the static Kernel slot before any content is linked or
            // changed.
            Kernel.Kernel.MROManager = mro;
            var changed = new List<Guid>();
            mro.MROStatusChanged += (sender, uid) => changed.Add(uid);
            var cm = session.Classifications;
            Guid owner = TaskOwnerClassification.GUID, task = TaskClassification.GUID_V2MRO;

            var wp = session.Add("WP", new[] { WorkPackageClassification.GUID, owner }, ("ORGA_STATUS", MROManager.ORGA_STATUS_UNFINISHED));
            var group = session.Add("Group", new[] { owner }, ("ORGA_STATUS", MROManager.ORGA_STATUS_UNFINISHED));
            var first = session.Add("Check 1", new[] { task }, ("VALUE", ""));
            // Second weighs 3 against the default weight of first. Validating first alone gives
            // the group 1 / (1 + 3) = 25 percent.
            var second = session.Add("Check 2", new[] { task }, ("VALUE", ""), ("WEIGHT", 3.0));
            var readOnly = session.Add("Foreign group", new[] { owner });
            // The read-only group's task is asserted below to be locked once it is validated.
            readOnly.Right = UserRights.ReadOnly;
            var foreign = session.Add("Check 3", new[] { task }, ("VALUE", ""));
            // This builds the hierarchy: wp holds group and readOnly, group holds first and
            // second, and readOnly holds foreign.
            Session.Link(wp, group, readOnly);
            Session.Link(group, first, second);
            Session.Link(readOnly, foreign);
            // Initialize runs after all links exist.
            mro.Initialize(null);

            Validate(first);
            Assert.Equal(25, mro.GetMROStatus(group).Progress);
            // The expected 20 equals (25 * 4 + 0 * 1) / 5: group counts with its task weight of 4
            // and the foreign group with 1.
            Assert.Equal(25 * 4 / 5.0, mro.GetMROStatus(wp).Progress);
            // Confirmation is refused while progress is below 100.
            Assert.False(mro.ConfirmWorkPackage(wp));
            Validate(second);
            Validate(foreign);
            Assert.Equal(100, mro.GetMROStatus(wp).Progress);
            // A validated task under the read-only group is locked, while first stays unlocked
            // until the work package is confirmed.
            Assert.True(mro.GetMROStatus(foreign).IsLocked);
            Assert.False(mro.GetMROStatus(first).IsLocked);

            // The list is cleared so that only the events raised by confirming the work package
            // and changing it are compared.
            changed.Clear();
            Assert.True(mro.ConfirmWorkPackage(wp));
            wp.OnContentChanged();

            Assert.True(mro.GetMROStatus(first).IsLocked);
            Assert.True(mro.GetMROStatus(group).IsLocked);
            // The read-only group and its task were locked already.
            Assert.Equal(new[] { wp.UID, group.UID, first.UID, second.UID }.OrderBy(u => u), changed.Distinct().OrderBy(u => u));
        }

        /// <summary>
        /// Marks a task as checked: it stamps the validation time, sets the value, and raises the
        /// content change the MRO manager reacts to. The cast requires VALUE to be a
        /// Property&lt;string&gt;.
        /// </summary>
        static void Validate(WinXContent task)
        {
            var value = (Property<string>)task["VALUE"];
            value.ValidationTS = DateTime.Now;
            value.Value = "ok";
            task.OnContentChanged();
        }

        [Fact]
        public void ScanUnlocksTheObjectAndItsUnlockGroupUntilTheTimeout()
        {
            var session = new Session();
            // The content link manager is set before the unlock manager, which comes next.
            Kernel.Kernel.ContentLinkManager = new ContentLinkManager();
            var unlock = new UnlockManager();
            Kernel.Kernel.UnlockManager = unlock;
            var unlocked = new List<IContent>();
            unlock.Unlocked += c => unlocked.Add(c);
            var cm = session.Classifications;
            var byScan = Session.Uid(cm.GetUnlockByScanClassification());
            // The doors carry both the unlock-by-scan and the group classifications. UNLOCK_CODE
            // groups Door A with Door B under G1 and puts Gate alone under G2.
            var group = new[] { byScan, Session.Uid(cm.GetUnlockGroupByScanClassification()) };
            var doorA = session.Add("Door A", group, ("UNLOCK_CODE", "G1"));
            var doorB = session.Add("Door B", group, ("UNLOCK_CODE", "G1"));
            var gate = session.Add("Gate", group, ("UNLOCK_CODE", "G2"));
            var cabinet = session.Add("Cabinet", new[] { byScan });
            var open = session.Add("Shelf", new Guid[0]);
            IContent[] all = { doorA, doorB, gate, cabinet, open };
            // Everything classified unlock-by-scan starts locked; Shelf, with no classification,
            // does not.
            Assert.Equal(new[] { true, true, true, true, false }, all.Select(unlock.IsLocked));
            // A handler of the event already finds the whole group unlocked.
            bool[] seen = null;
            // This second handler snapshots every lock state at the moment Unlocked fires.
            unlock.Unlocked += c => seen = all.Select(unlock.IsLocked).ToArray();

            // Scanning Door A also unlocks Door B. The later scans of Door B and the cabinet raise
            // no further Unlocked event, and the snapshot taken for Door A still shows the cabinet
            // locked.
            doorA.OnFound();
            doorB.OnFound();
            cabinet.OnFound();

            Assert.Equal(new[] { false, false, true, false, false }, all.Select(unlock.IsLocked));
            Assert.Equal(new IContent[] { doorA }, unlocked);
            Assert.Equal(new[] { false, false, true, true, false }, seen);
            // The 20 ms sleep makes the unlocks older than a zero timeout, so SetTimeOut(0) locks
            // all of them again.
            Thread.Sleep(20);
            unlock.SetTimeOut(0);
            Assert.Equal(new[] { true, true, true, true, false }, all.Select(unlock.IsLocked));
        }

        [Fact]
        public void RedliningCreatesAMarkedUpCopyOfTheDocumentsClass()
        {
            var session = new Session();
            var cm = session.Classifications;
            // The redlined class declares FILETYPE and DESCR. Registering it as the child
            // definition of Plan is what links plan documents to it.
            var redlinedClass = Session.Definition("Redline", new[] { Session.Uid(cm.GetRedLinedFileDocumentClassification()) }, ("FILETYPE", PropertyTypes.String), ("DESCR", PropertyTypes.String));
            var planClass = Session.Definition("Plan", new[] { Session.Uid(cm.GetFileDocumentClassification()) }, ("FILETYPE", PropertyTypes.String));
            planClass.AddChildDefinition(redlinedClass.UID);
            session.Provider.Setup(p => p.GetMetaDefinitions()).Returns(new DataProviderMetaDefinitionResult { ResultList = new IMetaDefinition[] { planClass, redlinedClass } });
            // Each created object is built from the definition it is given, with an empty display
            // name.
            session.Provider.Setup(p => p.CreateNewContentObject(It.IsAny<IMetaDefinition>(), null)).Returns<IMetaDefinition, Guid?>((m, parent) => Session.Create(m, ""));
            var plan = Session.Create(planClass, "Plan");
            ((Property<string>)plan["FILETYPE"]).Value = "*.pdf";
            var photo = session.Add("Photo", new Guid[0]);
            var redlining = new RedliningManager(session.Provider.Object);

            // The item is registered before redlining, and after ExecuteRedlining it is no longer
            // registered.
            Assert.True(redlining.RegisterItem(plan));
            var copy = redlining.ExecuteRedlining(plan, new byte[] { 1 });

            Assert.Equal(redlinedClass.UID, copy.MetaUID);
            Assert.True(copy.IsNewContentUI);
            // The copy's name is the source name with a "_REDLINED" suffix. DESCR gets the same
            // text, and FILETYPE is copied from the plan.
            Assert.Equal(new[] { "Plan_REDLINED", "REDLINED" }, copy.DisplayStrings);
            Assert.Equal(("*.pdf", "Plan_REDLINED"), ((string)((WinXContent)copy)["FILETYPE"].GenericValue, (string)((WinXContent)copy)["DESCR"].GenericValue));
            Assert.False(redlining.ItemRegistered(plan));
            // Photo carries no file-document classification, so it cannot be redlined and
            // ExecuteRedlining returns null.
            Assert.False(redlining.IsRedliningPossible(photo));
            Assert.Null(redlining.ExecuteRedlining(photo, new byte[] { 1 }));
        }

        [Fact]
        public void RedliningIsImpossibleWhileTheProviderGivesNoMetaDefinitions()
        {
            // GetMetaDefinitions is not set up on this provider mock.
            var session = new Session();
            var plan = session.Add("Plan", new[] { Session.Uid(session.Classifications.GetFileDocumentClassification()) }, ("FILETYPE", "*.pdf"));
            var redlining = new RedliningManager(session.Provider.Object);

            Assert.False(redlining.IsRedliningPossible(plan));
            Assert.Null(redlining.ExecuteRedlining(plan, new byte[] { 1 }));
        }

        [Fact]
        public void PopupDocumentIsAnnouncedOnceWhenItsBytesArrive()
        {
            var session = new Session();
            var cm = session.Classifications;
            var notice = session.Add("Safety notice", new[] { Session.Uid(cm.GetPopUpFIleDocumentClassification()) }, ("FILETYPE", "*.pdf"));
            var other = session.Add("Manual", new[] { Session.Uid(cm.GetFileDocumentClassification()) }, ("FILETYPE", "*.pdf"));
            // LoadData true means the bytes arrive later through DocumentDownloaded.
            session.Provider.Setup(p => p.LoadDocument(notice.UID, true)).Returns(new DataProviderDocumentResult { DocumentId = notice.UID, LoadData = true });
            var popups = new PopupObjectManager(session.Provider.Object);
            var shown = new List<(IWinXContent, byte[])>();
            // The event arguments are cast to the document result to read the downloaded bytes.
            popups.PopUpDocumentAvailable += (content, e) => shown.Add((content, ((DataProviderDocumentResult)e).Result));
            void Changed(params IWinXContent[] contents) => session.Provider.Raise(p => p.ContentChanged += null,
                session.Provider.Object, new DataProviderContentResult { ResultList = contents });

            // Only notice carries the pop-up classification, and nothing is announced until its
            // bytes have arrived.
            Changed(other, notice);
            Assert.Empty(shown);
            session.Provider.Raise(p => p.DocumentDownloaded += null, session.Provider.Object,
                new DataProviderDocumentResult { DocumentId = notice.UID, Result = new byte[] { 7 } });
            // A second change for notice must neither request the document again nor announce it
            // again.
            Changed(notice);

            Assert.Equal(new[] { ((IWinXContent)notice, new byte[] { 7 }) }, shown);
            session.Provider.Verify(p => p.LoadDocument(It.IsAny<Guid>(), It.IsAny<bool>()), Times.Once());
        }

        [Fact]
        public void OfflineSyncDownloadsOutdatedBranchesOneAfterAnotherInFullSync()
        {
            var session = new Session(SyncMode.Offline);
            var fresh = session.Add("Hall A", new Guid[0]);
            var stale = session.Add("Hall B", new Guid[0]);
            var never = session.Add("Yard", new Guid[0]);
            // Fresh was synced one hour ago, stale three hours ago, and never has no sync time.
            // Only stale and never get downloaded, stale first.
            fresh.LastOfflineSync = DateTime.Now.AddHours(-1);
            stale.LastOfflineSync = DateTime.Now.AddHours(-3);
            session.Provider.Setup(p => p.GetRootObjects(null, false)).Returns(new DataProviderContentResult { ResultList = new IWinXContent[] { fresh, stale, never } });
            var downloads = new List<Guid>();
            session.Provider.Setup(p => p.DownloadBranch(It.IsAny<Guid>())).Callback<Guid>(downloads.Add).Returns(true);
            // The profile enables automatic branch sync.
            var profile = Mock.Of<IProfile>(p => p.AutoBranchSync == true);
            var sync = new OfflineSyncManager();

            sync.Register(session.Provider.Object, Mock.Of<IApplicationSettings>(s => s.CurrentProfile == profile));
            // The timer's first run (after a second) queues the roots; offline nothing is downloaded.
            Assert.True(SpinWait.SpinUntil(() => session.Provider.Invocations.Any(i => i.Method.Name == "GetRootObjects"), 5000));
            Thread.Sleep(100);
            Assert.Empty(downloads);

            session.Provider.Object.SyncMode = SyncMode.Sync_Mode_ALL;
            // Switching to Sync_Mode_ALL and raising the event starts the first download before
            // Raise returns.
            session.Provider.Raise(p => p.SyncModeChanged += null, session.Provider.Object, SyncMode.Sync_Mode_ALL);
            Assert.Equal(new[] { stale.UID }, downloads);
            // Each BranchDocumentsDownloaded moves on to the next queued branch; the second one
            // finds nothing left.
            session.Provider.Raise(p => p.BranchDocumentsDownloaded += null, session.Provider.Object, new BranchDocumentsDownloadEventArgs());
            session.Provider.Raise(p => p.BranchDocumentsDownloaded += null, session.Provider.Object, new BranchDocumentsDownloadEventArgs());
            sync.Unregister();

            Assert.Equal(new[] { stale.UID, never.UID }, downloads);
        }

        [Fact]
        public void PoiNavigationEntersBuildingsOnTheirGroundLevelAndLeavesThemToTheirSite()
        {
            var session = new Session();
            var cm = session.Classifications;
            Guid group = POIGroupClassification.GUID, item = Session.Uid(cm.GetPOIGroupItemClassification());
            Guid building = Session.Uid(cm.GetBuildingClassification()), level = Session.Uid(cm.GetBuildingLevelClassification());
            Guid siteId = Guid.NewGuid(), plantId = Guid.NewGuid(), upperId = Guid.NewGuid();
            var site = session.Add("Site", new[] { group }, ("POI_GROUP_ID", siteId));
            // Plant is a building under the site. Both floors point to plant through
            // PARENT_POI_GROUP_ID, and the pump points to the upper floor.
            var plant = session.Add("Plant", new[] { group, building, item }, ("POI_GROUP_ID", plantId), ("PARENT_POI_GROUP_ID", siteId));
            var upper = session.Add("First floor", new[] { group, level, item }, ("POI_GROUP_ID", upperId), ("PARENT_POI_GROUP_ID", plantId), ("LEVEL_INDEX", 1));
            var ground = session.Add("Ground floor", new[] { group, level, item }, ("POI_GROUP_ID", Guid.NewGuid()), ("PARENT_POI_GROUP_ID", plantId), ("LEVEL_INDEX", 0));
            var pump = session.Add("Pump", new[] { item }, ("PARENT_POI_GROUP_ID", upperId));
            var navigation = new POIGroupNavigationProvider(session.Provider.Object);
            var switched = new List<IWinXContent>();
            navigation.POIGroupSwitched += e => switched.Add(e.POIGroup);

            Assert.True(navigation.NavigateToItem(plant));
            // Entering the building shows its ground floor, the level with LEVEL_INDEX 0.
            Assert.Equal(new[] { site, plant, ground }, navigation.CurrentVisiblePOIGroups);
            Assert.Equal((plant, ground), (navigation.CurrentBuilding, navigation.CurrentLevel));
            // Navigating to the pump switches to the level that is its parent group.
            Assert.True(navigation.NavigateToItem(pump));
            Assert.Same(upper, navigation.CurrentVisiblePOIGroup);
            // The call returns false while upper is already the current visible group.
            Assert.False(navigation.NavigateToItem(upper));
            // Leaving the level goes out of the building straight to its site.
            Assert.True(navigation.ExitPOIGroup());
            Assert.Equal(new[] { site }, navigation.CurrentVisiblePOIGroups);
            Assert.True(navigation.ExitPOIGroup());

            // Navigating to plant reported only the ground floor. Exiting the site reports null.
            Assert.Equal(new[] { ground, upper, site, null }, switched);
        }
    }
}
