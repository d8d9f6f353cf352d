/*
 * Exercises content classification, search, scanning, geo lookup, MRO status, offline queries,
 * hierarchy filtering and report writing against a `Session` of in-memory content objects. Each
 * test points the static `Kernel` members it needs (search manager, sync manager, settings, local
 * storage, composer) at mocks or fresh instances before acting. Because those statics are shared,
 * a test only holds if it sets every `Kernel` member its code reads. xUnit runs the tests of one
 * class one after another by default, so these reassignments do not race. Asynchronous searches
 * are awaited through a callback mock that completes a task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Kernel.Scanning;
using CYVIVEX.Kernel.Scanning.Marker;
using CYVIVEX.Kernel.Search;
using CYVIVEX.Kernel.Utils;
using CYVIVEX.Library.Enum;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Interfaces.Utils;
using CYVIVEX.MRO;
using CYVIVEX.MRO.Classification;
using CYVIVEX.Utility;
using CYVIVEX.Utility.HierarchyFiltering;
using CYVIVEX.Utility.HierarchyFiltering.Settings;
using CYVIVEX.Utility.Reporting;
using Moq;
using Xunit;

namespace CYVIVEX.Tests.Classification
{
    public class ClassificationTests
    {
        [Fact]
        public void ManagerResolvesTheClassificationsOfAContentObject()
        {
            var session = new Session();
            // The manual claims the file-document and optical-code classifications and carries
            // their `FILETYPE` and `BARCODE` values, plus a `REMARK` that no classification names.
            var manual = session.Add("Manual", new[] { FileDocumentClassification.GUID, ObjectWithOpticalCodeClassification.GUID },
                ("FILETYPE", "*.pdf;*.txt"), ("BARCODE", "4711"), ("REMARK", "x"));
            // Without classifications, the note's `FILETYPE` alone must not make it fulfil the
            // file-document classification.
            var note = session.Add("Note", new Guid[0], ("FILETYPE", "*.doc"));
            var classifications = session.Classifications;

            Assert.True(classifications.GetFileDocumentClassification().FullfilledBy(manual));
            Assert.False(classifications.GetFileDocumentClassification().FullfilledBy(note));
            // From the pattern `*.pdf;*.txt` the test expects the first extension, without `*.`,
            // to be reported as the file ending.
            Assert.Equal("pdf", classifications.GetFileDocumentClassification().GetDocumentInfo(manual).FileEnding);
            // The barcode lookup is expected to return only the manual's UID, as the one instance
            // whose `BARCODE` equals `4711`.
            Assert.Equal(new[] { manual.UID }, classifications.GetObjectWithOpticalCodeClassification().GetInstancesWithBarcode("4711"));
            // Only the properties a fulfilled classification names are preloaded.
            Assert.True(manual["BARCODE"].IsPreloadProperty);
            // `REMARK` is not named by any fulfilled classification, so it stays a lazily loaded
            // property.
            Assert.False(manual["REMARK"].IsPreloadProperty);
            // The note fulfils no classification, so even its `FILETYPE` is not preloaded.
            Assert.False(note["FILETYPE"].IsPreloadProperty);
        }

        /// <summary>
        /// Starts a search on the kernel's search manager and returns the first result the callback
        /// reports.
        /// </summary>
        static async Task<SearchResult> Search(SearchType type, string value)
        {
            // `TrySetResult` is used so that later calls for updates of the same search are
            // ignored instead of throwing on an already completed task.
            var finished = new TaskCompletionSource<SearchResult>();
            var callback = new Mock<ISearchCallback>();
            callback.Setup(c => c.OnSearchFinished(It.IsAny<SearchResult>())).Callback<SearchResult>(r => finished.TrySetResult(r));
            Kernel.Kernel.SearchManager.Search(new SearchParameter { Type = type, Value = value }, callback.Object);
            // If the ten-second delay wins the race, the returned task is not `finished.Task` and
            // the assertion fails rather than the test hanging.
            Assert.Same(finished.Task, await Task.WhenAny(finished.Task, Task.Delay(10000)));
            // The task is known to be complete here, so reading `Result` does not block.
            return finished.Task.Result;
        }

        [Fact]
        public async Task FreeTextSearchScoresContentByTheCriteriaItMatches()
        {
            var session = new Session();
            // Two pumps share the word `Hall` in `LOCATION`, while only `Pump 7` carries the
            // quoted phrase in its display string.
            var p7 = session.Add("Pump 7", new Guid[0], ("LOCATION", "Hall A"));
            var p8 = session.Add("Pump 8", new Guid[0], ("LOCATION", "Hall B"));
            // The valve is left out of `all`, so the mocked database never reports it.
            session.Add("Valve", new Guid[0], ("LOCATION", "Yard"));
            var all = new[] { p7, p8 };
            // The local content database answers by substring, as its SQL LIKE queries do.
            var database = new Mock<IContentDatabaseService>();
            database.Setup(d => d.FindByDisplayString(It.IsAny<string>())).Returns<string>(text => Task.FromResult<ISet<Guid>>(
                new HashSet<Guid>(all.Where(c => c.DisplayStrings[0].Contains(text)).Select(c => c.UID))));
            database.Setup(d => d.FindByPropertyDisplayString(It.IsAny<string>())).Returns<string>(text => Task.FromResult<ISet<PropertyKey>>(
                new HashSet<PropertyKey>(all.SelectMany(c => c.RawProperties.Where(p => p.DisplayValue.Contains(text)).Select(p => new PropertyKey(c.UID, p.MetaUID))))));
            // No meta-property description ever matches, so only display strings and property
            // values can contribute to a score.
            database.Setup(d => d.FindByMetaPropertyDescription(It.IsAny<string>())).Returns(Task.FromResult<ISet<Guid>>(new HashSet<Guid>()));
            // The free-text manager reaches the mocked database through the session's provider.
            session.Provider.SetupGet(p => p.ContentDatabase).Returns(database.Object);
            // A fresh `SearchManager` replaces whatever an earlier test left on the kernel, and
            // only the free-text manager is registered with it.
            Kernel.Kernel.SearchManager = new SearchManager();
            Kernel.Kernel.SearchManager.RegisterManager(SearchType.FreeText, new FreeTextSearchManager(session.Provider.Object));

            // The query holds two criteria: the quoted phrase `Pump 7` and the word `Hall`.
            var result = await Search(SearchType.FreeText, "\"Pump 7\" Hall");

            Assert.True(result.IsFinal);
            // `Pump 7` matches both criteria and is expected at 100, while `Pump 8` matches only
            // `Hall`, one of two, and is expected at 50.
            Assert.Equal(new Dictionary<string, int> { ["Pump 7"] = 100, ["Pump 8"] = 50 },
                result.Matches.ToDictionary(m => m.Object.DisplayStrings[0], m => m.Probability));
        }

        [Fact]
        public void OnlineFreeTextSearchFillsTheServersFreeTextQuery()
        {
            var session = new Session();
            // The free-text query the service hands out, with the class and property the server defines.
            var query = session.Add("Free text", new[] { new Guid("FB668267-1C7B-4DB0-B373-6A16CA3FF6CB") }, ("FREETEXT", ""));
            session.Provider.Setup(p => p.GetInfrastructureObjects()).Returns(new List<IWinXContent> { query });
            // The query has no local children, so nothing is read back before the update.
            session.Provider.Setup(p => p.GetLocalChildren(query.UID, false)).Returns(new List<IWinXContent>());
            var sync = new Mock<ISyncManager>();
            sync.SetupGet(s => s.SessionId).Returns(session.Id);
            // In online mode the search is expected to go through the server query and not the
            // local database.
            sync.SetupGet(s => s.SyncMode).Returns(SyncMode.Online);
            // The mocked update completes at once with 0, so the search does not wait on a server.
            sync.Setup(s => s.Update(It.IsAny<Guid>(), 1, 0, It.IsAny<Action>(), false)).Returns(Task.FromResult(0));
            Kernel.Kernel.SetSyncManager(sync.Object);

            new FreeTextSearchManager(session.Provider.Object).Search(new SearchParameter { Type = SearchType.FreeText, Value = "Pump 7" }, Mock.Of<ISearchCallback>());

            // Exactly one update of the query object is expected, with the arguments 1, 0 and
            // false matched as set up above.
            sync.Verify(s => s.Update(query.UID, 1, 0, It.IsAny<Action>(), false), Times.Once());
            // The searched text must have been written into the query's `FREETEXT` property before
            // the update.
            Assert.Equal("Pump 7", query["FREETEXT"].DisplayValue);
        }

        [Fact]
        public async Task LcsSearchFindsContentByAnInexactOcrReading()
        {
            var session = new Session();
            // Both objects are OCR-text classified, but only the pump's `OCRTEXT` resembles the
            // reading.
            var pump = session.Add("Pump", new[] { ObjectWithOCRTextClassification.GUID }, ("OCRTEXT", "PUMP-4711"));
            session.Add("Valve", new[] { ObjectWithOCRTextClassification.GUID }, ("OCRTEXT", "VALVE-0815"));
            Kernel.Kernel.SearchManager = new SearchManager();
            Kernel.Kernel.SearchManager.RegisterManager(SearchType.OCR, new OCRTextSearchManager(session.Provider.Object));

            // The reading differs from `PUMP-4711` in case and separator, and `Single` requires
            // the valve to score below the threshold.
            var match = (await Search(SearchType.OCR, "pump 4711")).Matches.Single();

            Assert.Same(pump, match.Object);
            // An inexact reading is expected to score at least the default threshold but below
            // 100.
            Assert.InRange(match.Probability, LCSSearchManager.DEFAULT_PROBABIILITY_THRESHOLD, 99);
        }

        [Theory]
        [InlineData("abcbdab", "bdcaba", 4)]
        [InlineData("pump-4711", "pump", 4)]
        [InlineData("xyz", "abc", 0)]
        public void LongestCommonSubsequence(string target, string match, int length)
        {
            var lcs = LCSFinder.GetLCS(target, match);

            Assert.Equal(length, lcs.Length);
            // Any common subsequence of the expected length passes, since several can exist; for
            // `abcbdab` and `bdcaba`, both `bcba` and `bdab` have length 4.
            Assert.True(IsSubsequence(lcs, target) && IsSubsequence(lcs, match));
        }

        /// <summary>
        /// Greedy check that `part` appears in `whole` in order, not necessarily contiguously.
        /// </summary>
        static bool IsSubsequence(string part, string whole)
        {
            int i = 0;
            // For `bcba` in `abcbdab`: `a` is skipped, then `b`, `c` and `b` match, `d` is
            // skipped, and `a` matches, so i reaches 4 and the check is true.
            foreach (var c in whole)
                if (i < part.Length && part[i] == c) i++;
            return i == part.Length;
        }

        [Fact]
        public void RepeatedScanIsSearchedOnceUnlessForced()
        {
            var search = new Mock<ISearchManager>();
            Kernel.Kernel.SearchManager = search.Object;
            // No receiver is passed, so only the calls the handler makes on the mocked search
            // manager are observed.
            var handler = new ScanResultHandler(null);
            var marker = MarkerManager.CreateIdMarker("P-101");

            handler.HandleScanResult(new ScanEventArgs(marker, SearchType.QRCode));
            handler.HandleScanResult(new ScanEventArgs(marker, SearchType.QRCode));
            // Same marker and value, but a different scan type, so it counts as a new scan.
            handler.HandleScanResult(new ScanEventArgs(marker, SearchType.BarCode));
            handler.HandleScanResult(new ScanEventArgs("4711", SearchType.QRCode));
            // Repeats the preceding `4711` QR scan within the same moment, so it is expected to be
            // dropped.
            handler.HandleScanResult(new ScanEventArgs("4711", SearchType.QRCode));
            // `Forced` bypasses duplicate suppression, so this identical scan is searched again.
            handler.HandleScanResult(new ScanEventArgs("4711", SearchType.QRCode) { Forced = true });

            // A smart marker is searched by the id it carries; the duplicate within five seconds is
            // dropped, while another scan type, another value or a forced scan is searched again.
            var searched = search.Invocations.Select(i => (SearchParameter)i.Arguments[0]).Select(p => (p.Type, p.Value));
            // Six scans yield four searches: the repeated marker scan and the plain repeated
            // `4711` scan are the only ones dropped.
            Assert.Equal(new[] { (SearchType.QRCode, "P-101"), (SearchType.BarCode, "P-101"), (SearchType.QRCode, "4711"), (SearchType.QRCode, "4711") }, searched);
        }

        [Fact]
        public void ScannedLocationMarkerMovesTheLocationManagerOnce()
        {
            // The profile's location settings tell their listeners when SelectedLLA is set.
            var settings = new Mock<ILocationSettings>();
            // `SetupAllProperties` lets `LocationMode` be stored; `SelectedLLA` is then overridden
            // so that setting it also raises `SettingsChanged`.
            settings.SetupAllProperties();
            settings.Object.LocationMode = LocationMode.MarkerOnly;
            LLAMarker selected = null;
            settings.SetupGet(s => s.SelectedLLA).Returns(() => selected);
            settings.SetupSet(s => s.SelectedLLA = It.IsAny<LLAMarker>()).Callback<LLAMarker>(m =>
            {
                selected = m;
                // The event is raised with the property name, as listeners expect to learn which
                // setting changed.
                settings.Raise(s => s.SettingsChanged += null, settings.Object, nameof(ILocationSettings.SelectedLLA));
            });
            var profile = new Mock<IProfile>();
            profile.SetupGet(p => p.LocationSettings).Returns(settings.Object);
            // The handler reads the location settings through the current profile of the
            // application settings.
            Kernel.Kernel.ApplicationSettings = Mock.Of<IApplicationSettings>(a => a.CurrentProfile == profile.Object);
            // With no search manager, a location marker can only act on the location, not start a
            // search.
            Kernel.Kernel.SearchManager = null;
            var receiver = new Mock<IMarkerScanResultReceiver>();
            var handler = new ScanResultHandler(null);
            // The marker text is built from a label, latitude 47, longitude 15 and altitude 350.
            var code = new LLAMarker("Gate", 47, 15, 350).ToString(true);

            // Location markers are ignored for the first three seconds of the handler.
            handler.HandleScanResult(new ScanEventArgs(code, SearchType.QRCode), receiver.Object);
            // The first scan falls inside the three-second start window, so no location is
            // selected.
            Assert.Null(selected);
            // Waiting 3.1 seconds moves past the start window.
            System.Threading.Thread.Sleep(3100);
            handler.HandleScanResult(new ScanEventArgs(code, SearchType.QRCode) { Forced = true }, receiver.Object);
            // The location manager for these settings is expected to have taken the marker's
            // coordinates as its current position.
            var position = Positioning.LocationManager.GetInstance(settings.Object).CurrentPosition;
            Assert.Equal((47.0, 15.0, 350.0), (position.Latitude, position.Longitude, position.Altitude));
            // A successful location scan plays the beam sound exactly once.
            receiver.Verify(r => r.PlayBeamSound(), Times.Once());

            // Waiting again ensures that a rejection is caused by the marker already being
            // selected, not by timing.
            System.Threading.Thread.Sleep(3100);
            // Clearing earlier invocations lets the next verification see only the reaction to the
            // repeated scan.
            receiver.Invocations.Clear();
            handler.HandleScanResult(new ScanEventArgs(code, SearchType.QRCode) { Forced = true }, receiver.Object);
            receiver.Verify(r => r.ShowToastMessage("Already been scanned"), Times.Once());
            // A repeated location marker only shows the toast: no sound and no other receiver
            // call.
            receiver.VerifyNoOtherCalls();
        }

        [Fact]
        public void ScanSearchUpdateWithNewMatchesReachesTheReceiver()
        {
            var session = new Session();
            var pump = session.Add("Pump", new Guid[0]);
            var receiver = new Mock<IScanResultReceiver>();
            var args = new ScanEventArgs("4711", SearchType.QRCode);
            // The callback ties search results back to the scan that caused them and forwards
            // matches to the receiver.
            var callback = new ScanSearchCallback(args, receiver.Object);
            var parameter = new SearchParameter { Type = SearchType.QRCode, Value = "4711" };

            // The local search finds nothing at first; a later update of the same search finds the pump.
            callback.OnSearchFinished(new SearchResult { Parameter = parameter, Matches = new List<SearchMatch>() });
            callback.OnSearchFinished(new SearchResult { Parameter = parameter, Matches = new List<SearchMatch> { new SearchMatch { Object = pump } }, IsFinal = true });

            // The receiver is called once, with the single pump match and the original scan
            // arguments, after the final update.
            receiver.Verify(r => r.OnScanSearchResult(It.Is<IList<SearchMatch>>(m => m.Count == 1 && m[0].Object == pump), args), Times.Once());
        }

        [Fact]
        public void RepeatedFailedGeoLookupOfAnObjectIsToastedOnce()
        {
            var session = new Session();
            // The profile's location settings are a plain mock, so the geo utilizer can read
            // settings without a location being set.
            var profile = Mock.Of<IProfile>(p => p.LocationSettings == Mock.Of<ILocationSettings>());
            Kernel.Kernel.ApplicationSettings = Mock.Of<IApplicationSettings>(a => a.CurrentProfile == profile);
            var platform = new Mock<IPlatformUtils>();
            Kernel.Kernel.PlatformUtils = platform.Object;
            var pump = session.Add("Pump", new Guid[0]);
            // The utilizer is bound to this session's id.
            var geo = new GeoInfoUtilizer(session.Id);

            // The pump carries no geo data, so both lookups fail.
            geo.TryUseGeoInfo(pump);
            geo.TryUseGeoInfo(pump);

            // Two failed lookups of the same object are expected to produce only one system toast.
            platform.Verify(p => p.ShowSystemToast(It.IsAny<string>(), It.IsAny<string>(), null, null), Times.Once());
        }

        [Fact]
        public void MroStatusRollsUpAndLocksRollDown()
        {
            var session = new Session();
            var sync = new Mock<ISyncManager>();
            sync.SetupGet(s => s.SessionId).Returns(session.Id);
            // Offline mode keeps status changes local to this session.
            sync.SetupGet(s => s.SyncMode).Returns(SyncMode.Offline);
            Kernel.Kernel.SetSyncManager(sync.Object);
            var mro = new MROManager(session.Id);
            // The manager is also placed on the kernel, where classification code can reach it
            // when an orga status changes.
            Kernel.Kernel.MROManager = mro;
            var locked = new List<Guid>();
            // Every lock-state change is recorded with the UID of the affected object.
            mro.LockStateChanged += (sender, uid) => locked.Add(uid);

            // The work package is both a work package and a task owner, with an unfinished orga
            // status.
            var workPackage = session.Add("WP", new[] { WorkPackageClassification.GUID, TaskOwnerClassification.GUID }, ("ORGA_STATUS", MROManager.ORGA_STATUS_UNFINISHED));
            var owner = session.Add("Group", new[] { TaskOwnerClassification.GUID }, ("ORGA_STATUS", MROManager.ORGA_STATUS_UNFINISHED));
            var first = session.Add("Check 1", new[] { TaskClassification.GUID_V2MRO }, ("VALUE", ""));
            // The second check weighs 3; the expected 25 after the first check is consistent with
            // a weight of 1 for the first, since 1 of 4 is 25.
            var second = session.Add("Check 2", new[] { TaskClassification.GUID_V2MRO }, ("VALUE", ""), ("WEIGHT", 3.0));
            Session.Link(workPackage, owner);
            // Builds the tree work package → group → two checks, along which the status rolls up.
            Session.Link(owner, first, second);
            foreach (var content in new[] { workPackage, owner, first, second })
                content.OnContentLoaded();
            // Lock events raised while the objects load are discarded, so only later changes are
            // checked.
            locked.Clear();

            Validate(first);
            // One of four weight units is done, so the group is at 25.
            Assert.Equal(25, mro.GetMROStatus(owner).Progress);
            // The work package holds only the group and shows the same 25.
            Assert.Equal(25, mro.GetMROStatus(workPackage).Progress);
            Validate(second);
            // Both checks are validated, 4 of 4, so the work package reaches 100.
            Assert.Equal(100, mro.GetMROStatus(workPackage).Progress);
            // Finishing all tasks alone locks nothing; only the orga status change does.
            Assert.Empty(locked);

            // Setting the work package to finished is expected to lock it and everything below it.
            session.Classifications.GetWorkPackageClassification().TrySetOrgaStatus(workPackage, MROManager.ORGA_STATUS_FINISHED);

            Assert.True(mro.GetMROStatus(first).IsLocked);
            Assert.True(mro.GetMROStatus(owner).IsLocked);
            // Sorting both sides by Guid compares the locked set regardless of event order;
            // exactly these four objects must each report one change.
            Assert.Equal(new[] { workPackage.UID, owner.UID, first.UID, second.UID }.OrderBy(u => u), locked.OrderBy(u => u));
        }

        static void Validate(IWinXContent task)
        {
            // The cast assumes that `VALUE` was created as a string property by the session
            // helper.
            var value = (Property<string>)task["VALUE"];
            // The validation timestamp is set before the value is assigned.
            value.ValidationTS = DateTime.Now;
            value.Value = "ok";
        }

        [Fact]
        public void SequentialTaskWithAnEmptyPredecessorEntryIsLocked()
        {
            var session = new Session(asDefault: true);
            var task = session.Add("Check 2", new[] { SequentialTaskClassification.GUID }, ("VALUE", ""));
            // The predecessor property is built by hand with the name the sequential-task
            // classification reads.
            var predecessors = new Property<Guid?>(new MetaProperty { UID = Guid.NewGuid(), Name = SequentialTaskClassification.PREDECESSORIDS_PROPERTY_NAME });
            // One entry that is null stands for a predecessor slot without an id.
            predecessors.IndexValues = new Guid?[] { null };
            task.AddPropertyValue(predecessors);

            // A null predecessor entry is expected to lock the task rather than be skipped.
            Assert.True(session.Classifications.GetSequentialTaskClassification().IsTaskLocked(task));
        }

        [Theory]
        [InlineData(ValueDefinition.InclusiveGreater, 10.0, true)]
        [InlineData(ValueDefinition.ExclusiveGreater, 10.0, false)]
        [InlineData(ValueDefinition.ExclusiveLess, 9.5, true)]
        [InlineData(ValueDefinition.InclusiveBetween, 20.0, true)]
        [InlineData(ValueDefinition.ExclusiveBetween, 20.0, false)]
        [InlineData(ValueDefinition.ExclusiveBetween, 15.0, true)]
        [InlineData(ValueDefinition.CollectionIn, 15.0, false)]
        public void OfflineQueryMatchesRangeCriteriaAtTheirBounds(ValueDefinition definition, double pressure, bool matches)
        {
            var session = new Session(asDefault: true);
            var pump = session.Add("Pump", new Guid[0], ("PRESSURE", pressure));
            var queryDefinition = new MetaDefinition { UID = Guid.NewGuid() };
            // Classifying the definition as an offline query makes the content a query object.
            queryDefinition.AddClassification(OfflineQueryClassification.GUID);
            var query = new WinXContent(Guid.NewGuid(), 1, queryDefinition);
            var classes = new Property<Guid?>(new MetaProperty { UID = Guid.NewGuid(), Name = OfflineQueryClassification.METACLASS_IDS_NAME });
            // The query targets the pump's meta class, so the pump is a candidate at all.
            classes.IndexValues = new Guid?[] { pump.MetaUID };
            query.AddPropertyValue(classes);
            // Bounds 10 and 20: the single value for one-sided criteria, the index values for ranges and lists.
            var criterion = new Property<double?>(pump["PRESSURE"].MetaProperty) { ValueDefinition = definition };
            criterion.IndexValues = new double?[] { 10, 20 };
            // One-sided criteria compare against `Value`, while ranges and lists use
            // `IndexValues`.
            criterion.Value = 10;
            query.AddPropertyValue(criterion);

            // The query is evaluated directly against one object, without a database.
            Assert.Equal(matches, new OfflineQueryManager(null).IsQueryResult(query, pump));
        }

        [Fact]
        public async Task HierarchyFilterHidesWhatTheProfileRulesOut()
        {
            var session = new Session(asDefault: true);
            var storage = new FolderStorage();
            // The folder storage roots the stored preset and the written profile file checked at
            // the end.
            Kernel.Kernel.LocalStorage = storage;
            var profile = new Mock<IProfile>();
            // The project name `P1` selects the database folder used for stored profile files.
            profile.SetupGet(p => p.Project).Returns("P1");
            Kernel.Kernel.ApplicationSettings = Mock.Of<IApplicationSettings>(s => s.CurrentProfile == profile.Object);
            // The preset filters by `LOCATION` at level 0 and ignores branch download.
            HierarchyFilterPreset.Store(new HierarchyFilterPreset
            {
                IgnoreBranchDownload = true,
                Settings = { new HierarchyFilterSetting { PropertyName = "LOCATION", Level = 0 } }
            });
            var composer = new Mock<IHierarchyFilterComposer>();
            // The rule keeps objects whose `LOCATION` begins with `hall a`; the test expects `Hall
            // A/3` to pass, so the comparison ignores case.
            composer.Setup(c => c.ComposeFilterProfile()).ReturnsAsync(
                "<HierarchyFilterRulesProfile><Name>Hall A</Name><HierarchyFilterRules><HierarchyFilterRule>" +
                "<PropertyName>LOCATION</PropertyName><Value>hall a</Value><MatchingMode>Beginning</MatchingMode>" +
                "</HierarchyFilterRule></HierarchyFilterRules></HierarchyFilterRulesProfile>");
            Kernel.Kernel.HierarchyFilterComposer = composer.Object;

            var site = session.Add("Site", new Guid[0]);
            site.LastOfflineSync = DateTime.Now;
            var hallA = session.Add("Hall A", new[] { HierarchyFilterableFolderClassification.GUID });
            var hallB = session.Add("Hall B", new[] { HierarchyFilterableFolderClassification.GUID });
            // Only the pumps carry `LOCATION`; the halls are filterable folders judged by what
            // they hold.
            var pumpA = session.Add("Pump A", new[] { HierarchyFilterableClassification.GUID }, ("LOCATION", "Hall A/3"));
            var pumpB = session.Add("Pump B", new[] { HierarchyFilterableClassification.GUID }, ("LOCATION", "Hall B/1"));
            Session.Link(site, hallA, hallB);
            Session.Link(hallA, pumpA);
            Session.Link(hallB, pumpB);

            // `Filter` returns true for an object the filter hides.
            var filter = HierarchyFilterManager.Instance();
            filter.Subscribe(Mock.Of<IHierarchyFilterSubscriber>());
            filter.Initialize(null);
            // Composing the profile reports success and applies its rules.
            Assert.True(await filter.ComposeFilterProfile());

            Assert.True(filter.FiltersApplied);
            Assert.Equal(new[] { "Hall B", "Pump B" },
                new[] { site, hallA, hallB, pumpA, pumpB }.Where(filter.Filter).Select(c => c.DisplayStrings[0]));
            // The composed profile is saved under the storage root, the numeric `File` storage
            // type, `Databases`, the project and the profile name.
            Assert.True(File.Exists(Path.Combine(storage.Root, ((int)StorageType.File).ToString(), "Databases", "P1", "Hall A.hfprofile")));

            filter.RemoveFilter();
            // After removal, nothing is hidden, including the previously hidden pump.
            Assert.False(filter.Filter(pumpB));
        }

        [Fact]
        public async Task HierarchyFilterIgnoringClassificationShowsObjectsWithoutPresetPropertiesOnlyForWhatTheyHold()
        {
            var session = new Session(asDefault: true);
            var filter = HierarchyFilterManager.Instance();
            // `Deinitialize` clears state from earlier tests before this one sets up its own.
            filter.Deinitialize();
            Kernel.Kernel.LocalStorage = new FolderStorage();
            var profile = new Mock<IProfile>();
            profile.SetupGet(p => p.Project).Returns("P3");
            Kernel.Kernel.ApplicationSettings = Mock.Of<IApplicationSettings>(s => s.CurrentProfile == profile.Object);
            HierarchyFilterPreset.Store(new HierarchyFilterPreset
            {
                IgnoreClassification = true,
                IgnoreBranchDownload = true,
                Settings = { new HierarchyFilterSetting { PropertyName = "LOCATION", Level = 0 } }
            });
            // A profile without rules rules out no object that carries a preset property.
            Kernel.Kernel.HierarchyFilterComposer = Mock.Of<IHierarchyFilterComposer>(c => c.ComposeFilterProfile() == Task.FromResult(
                "<HierarchyFilterRulesProfile><Name>All</Name><HierarchyFilterRules /></HierarchyFilterRulesProfile>"));
            var site = session.Add("Site", new Guid[0]);
            var pump = session.Add("Pump", new Guid[0], ("LOCATION", "Hall A/3"));
            var notes = session.Add("Notes", new Guid[0]);
            // Both the site and the notes are marked as synced offline.
            site.LastOfflineSync = notes.LastOfflineSync = DateTime.Now;
            Session.Link(site, pump);
            filter.Subscribe(Mock.Of<IHierarchyFilterSubscriber>());
            filter.Initialize(null);

            Assert.True(await filter.ComposeFilterProfile());

            // Without a preset property an object is a folder: the site holds the pump, the notes hold nothing.
            Assert.Equal(new[] { "Notes" }, new[] { site, pump, notes }.Where(filter.Filter).Select(c => c.DisplayStrings[0]));
        }

        /// <summary>
        /// Logs the hierarchy filter out of the last session and into a new one of project P2,
        /// whose composer hands out the profile "Hall A"; the preset is stored only when asked.
        /// </summary>
        static IHierarchyFilterManager LogInToHierarchyFilter(bool withPreset, IHierarchyFilterSubscriber subscriber)
        {
            Kernel.Kernel.LocalStorage = new FolderStorage();
            var profile = new Mock<IProfile>();
            profile.SetupGet(p => p.Project).Returns("P2");
            Kernel.Kernel.ApplicationSettings = Mock.Of<IApplicationSettings>(s => s.CurrentProfile == profile.Object);
            if (withPreset)
                HierarchyFilterPreset.Store(new HierarchyFilterPreset
                {
                    IgnoreBranchDownload = true,
                    Settings = { new HierarchyFilterSetting { PropertyName = "LOCATION", Level = 0 } }
                });
            Kernel.Kernel.HierarchyFilterComposer = Mock.Of<IHierarchyFilterComposer>(c => c.ComposeFilterProfile() == Task.FromResult(
                "<HierarchyFilterRulesProfile><Name>Hall A</Name><HierarchyFilterRules><HierarchyFilterRule>" +
                "<PropertyName>LOCATION</PropertyName><Value>hall a</Value><MatchingMode>Beginning</MatchingMode>" +
                "</HierarchyFilterRule></HierarchyFilterRules></HierarchyFilterRulesProfile>"));
            // `Deinitialize` runs before `Initialize`, so the filter starts from the new settings,
            // storage and composer set above.
            var filter = HierarchyFilterManager.Instance();
            filter.Subscribe(subscriber);
            filter.Deinitialize();
            filter.Initialize(null);
            return filter;
        }

        [Fact]
        public async Task HierarchyFilterProfileComposedAfterLoggingInAgainIsApplied()
        {
            new Session(asDefault: true);
            var filter = LogInToHierarchyFilter(true, Mock.Of<IHierarchyFilterSubscriber>());

            Assert.True(await filter.ComposeFilterProfile());

            Assert.Equal("Hall A", filter.GetCurrentProfile());
            // With a stored preset, composing after logging in again applies the profile's
            // filters.
            Assert.True(filter.FiltersApplied);
        }

        [Fact]
        public async Task HierarchyFilterComposedWithoutPresetLeavesTheSubscriberIdle()
        {
            new Session(asDefault: true);
            var subscriber = new Mock<IHierarchyFilterSubscriber>();
            // `SetupAllProperties` lets `IsBusy` hold whatever value the filter manager assigns.
            subscriber.SetupAllProperties();
            var filter = LogInToHierarchyFilter(false, subscriber.Object);

            Assert.True(await filter.ComposeFilterProfile());

            // Without a preset, composing succeeds but applies no filters.
            Assert.False(filter.FiltersApplied);
            // The subscriber must not be left marked busy when no filtering takes place.
            Assert.False(subscriber.Object.IsBusy);
        }

        [Fact]
        public async Task ReportIsWrittenAsXmlThatTheShippedStylesheetRenders()
        {
            var session = new Session(asDefault: true);
            var storage = new FolderStorage();
            Kernel.Kernel.LocalStorage = storage;
            var pump = session.Add("Pump P-1", new Guid[0], ("Pressure", "3 bar"));
            var seal = session.Add("Seal S-9", new Guid[0], ("Material", "PTFE"));
            // Linking the seal under the pump makes it a child in the report.
            Session.Link(pump, seal);
            var reports = new ReportUtils();

            // The site is the report's subject, the pump its one object, and `alice` the author
            // name.
            var handle = await reports.CreateReport(session.Add("Site", new Guid[0]), new[] { pump }, "alice");

            // Reports are written under the numeric `LocalStorage` storage type in a `Reports`
            // folder, next to their stylesheet.
            var folder = Path.Combine(storage.Root, ((int)StorageType.LocalStorage).ToString(), "Reports");
            var report = new XmlDocument();
            report.Load(Path.Combine(folder, handle.FileName));
            // The report references the shipped stylesheet by a relative path.
            Assert.Equal("type=\"text/xsl\" href=\"Stylesheet/stylesheet.xsl\"", report.SelectSingleNode("/processing-instruction('xml-stylesheet')").Value);
            // The linked seal appears as a nested `ReportContent` under the pump's `Children`.
            Assert.Equal("Seal S-9", report.SelectSingleNode("/Report/Objects/ReportContent/Children/ReportContent/DisplayStrings/string").InnerText);
            var stylesheet = new XslCompiledTransform();
            stylesheet.Load(Path.Combine(folder, "Stylesheet", "stylesheet.xsl"));
            var html = new StringWriter();
            // Rendering through the shipped stylesheet must succeed on the written XML.
            stylesheet.Transform(report, null, html);
            // The HTML must show the site as heading, the author, and each object with its
            // property value.
            foreach (var text in new[] { "<h1>Site</h1>", "alice", "Pump P-1", "3 bar", "Seal S-9", "PTFE" })
                Assert.Contains(text, html.ToString());
        }
    }
}
