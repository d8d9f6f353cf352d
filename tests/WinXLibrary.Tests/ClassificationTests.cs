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
            var manual = session.Add("Manual", new[] { Session.Uid(cm.GetFileDocumentClassification()), Session.Uid(cm.GetObjectWithOpticalCodeClassification()) },
                ("FILETYPE", "*.pdf;*.txt"), ("BARCODE", "4711"), ("REMARK", "x"));
            var check = session.Add("Check", new[] { TaskClassification.GUID_V2MRO, Session.Uid(cm.GetCheckTaskClassification()) }, ("VALUE", ""));

            Assert.True(cm.GetFileDocumentClassification().FullfilledBy(manual));
            Assert.False(cm.GetFileDocumentClassification().FullfilledBy(check));
            Assert.Equal("pdf", cm.GetFileDocumentClassification().GetDocumentInfo(manual).FileEnding);
            Assert.Equal(new[] { manual.UID }, cm.GetObjectWithOpticalCodeClassification().Instances());
            Assert.Same(cm.GetCheckTaskClassification(), cm.GetTaskClassification(check));
            Assert.Same(cm.GetTaskClassification(), cm.GetTaskClassification(manual));
            // The properties a fulfilled classification names are marked.
            Assert.Equal(new[] { true, true, false }, new[] { "FILETYPE", "BARCODE", "REMARK" }.Select(p => manual[p].IsPreloadProperty == true));

            manual["REMARK"].IsPreloadProperty = true;
            cm.MarkClassificationProperties(new IWinXContent[] { manual, check }, out var flipped);
            Assert.Equal(new[] { manual["REMARK"] }, flipped.Single(f => f.Key == manual.UID).Value);
            Assert.False(flipped.ContainsKey(check.UID));
        }

        static (IList<ISearchResult> Results, bool Final) Search(ISearchManager manager, string text)
        {
            (IList<ISearchResult>, bool) received = (null, false);
            manager.SearchResultReceived += (s, results, final, t) => received = (results, final);
            manager.Search(text);
            return received;
        }

        [Fact]
        public void FreeTextSearchRanksCodedContentByItsLongestCommonSubsequence()
        {
            var session = new Session();
            var optical = Session.Uid(session.Classifications.GetObjectWithOpticalCodeClassification());
            var pump = session.Add("Pump 7", new[] { optical }, ("QRCODE", "PUMP-4711"));
            var tagged = session.Add("Pump 7 motor", new[] { Session.Uid(session.Classifications.GetObjectWithRFIDCodeClassification()) }, ("RFIDTAG", "PUMP-4711-M"));
            var sister = session.Add("Pump 8", new[] { optical }, ("BARCODE", "PUMP-4712"));
            session.Add("Valve", new[] { optical }, ("QRCODE", "VALVE-0815"));
            session.Add("Pump 9", new Guid[0], ("QRCODE", "PUMP-4711"));

            var (results, final) = Search(new FreeTextSearchManager(session.Provider.Object), "pump-4711");

            Assert.True(final);
            // Objects found by optical code and by RFID tag; a longer code scores lower.
            Assert.Equal(new[] { pump, tagged, sister }, results.Select(r => r.Content));
            Assert.Equal(100, results[0].Probability);
            Assert.InRange(results[2].Probability, FreeTextSearchManager.DEFAULT_FREETEXT_PROBABIILITY_THRESHOLD, results[1].Probability - 1);
        }

        [Theory]
        [InlineData(SyncMode.Online, false)]
        [InlineData(SyncMode.Offline, true)]
        [InlineData(SyncMode.Manual, true)]
        public void OpticalCodeSearchAsksTheServerOnlyInFullSync(SyncMode mode, bool offlineIsFinal)
        {
            var session = new Session(mode);
            var pump = session.Add("Pump", new[] { Session.Uid(session.Classifications.GetObjectWithOpticalCodeClassification()) }, ("QRCODE", "4711"));

            var (results, final) = Search(new OpticalCodeSearchManager(session.Provider.Object), "4711");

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
            var query = session.Add("Scan query", new[] { Session.Uid(cm.GetOpticalCodeScanQueryClassification()) }, ("QRCODE", ""), ("BARCODE", ""));
            var byQr = Session.Create(Session.Definition("Motor", new[] { optical }), "Motor");
            var byBarcode = Session.Create(Session.Definition("Seal", new[] { optical }), "Seal");
            session.Provider.Setup(p => p.GetInfrastructureObjects()).Returns(new DataProviderContentResult { ResultList = new IWinXContent[] { query } });
            var tasks = new Queue<Guid>(new[] { Guid.NewGuid(), Guid.NewGuid() });
            var asked = new List<(string, string)>();
            session.Provider.Setup(p => p.GetNextContentLevel(query.UID, null)).Returns(() =>
            {
                asked.Add(((string)query["QRCODE"].GenericValue, (string)query["BARCODE"].GenericValue));
                return new DataProviderContentResult { LoadData = true, Sender = tasks.Peek() };
            });
            void Answer(Guid task, params IWinXContent[] found) => session.Provider.Raise(p => p.ContentChanged += null,
                session.Provider.Object, new DataProviderContentResult { Sender = task, ResultList = found });
            var received = new List<(string[], bool)>();
            var manager = new OpticalCodeSearchManager(session.Provider.Object);
            manager.SearchResultReceived += (s, r, final, t) => received.Add((r.Select(x => x.Content.DisplayStrings[0]).ToArray(), final));

            manager.Search("4711");
            Answer(Guid.NewGuid(), byBarcode);           // a late answer to an earlier search
            Answer(tasks.Dequeue(), local, byQr);
            Answer(tasks.Dequeue(), byBarcode, query);

            Assert.Equal(new[] { ("4711", ""), ("4711", "4711") }, asked);
            Assert.Equal(new[] { (new[] { "Pump" }, false), (new[] { "Pump", "Motor", "Seal" }, true) }, received);
        }

        [Fact]
        public void MroStatusRollsUpAndLocksRollDown()
        {
            var session = new Session();
            var mro = new MROManager();
            Kernel.Kernel.MROManager = mro;
            var changed = new List<Guid>();
            mro.MROStatusChanged += (sender, uid) => changed.Add(uid);
            var cm = session.Classifications;
            Guid owner = TaskOwnerClassification.GUID, task = TaskClassification.GUID_V2MRO;

            var wp = session.Add("WP", new[] { WorkPackageClassification.GUID, owner }, ("ORGA_STATUS", 0.0));
            var group = session.Add("Group", new[] { owner }, ("ORGA_STATUS", 0.0));
            var first = session.Add("Check 1", new[] { task }, ("VALUE", ""));
            var second = session.Add("Check 2", new[] { task }, ("VALUE", ""), ("WEIGHT", 3.0));
            var readOnly = session.Add("Foreign group", new[] { owner });
            readOnly.Right = UserRights.ReadOnly;
            var foreign = session.Add("Check 3", new[] { task }, ("VALUE", ""));
            Session.Link(wp, group, readOnly);
            Session.Link(group, first, second);
            Session.Link(readOnly, foreign);
            mro.Initialize(null);

            Validate(first);
            Assert.Equal(25, mro.GetMROStatus(group).Progress);
            Assert.Equal(25 * 4 / 5.0, mro.GetMROStatus(wp).Progress);
            Assert.False(mro.ConfirmWorkPackage(wp));
            Validate(second);
            Validate(foreign);
            Assert.Equal(100, mro.GetMROStatus(wp).Progress);
            Assert.True(mro.GetMROStatus(foreign).IsLocked);
            Assert.False(mro.GetMROStatus(first).IsLocked);

            changed.Clear();
            Assert.True(mro.ConfirmWorkPackage(wp));
            wp.OnContentChanged();

            Assert.True(mro.GetMROStatus(first).IsLocked);
            Assert.True(mro.GetMROStatus(group).IsLocked);
            // The read-only group and its task were locked already.
            Assert.Equal(new[] { wp.UID, group.UID, first.UID, second.UID }.OrderBy(u => u), changed.Distinct().OrderBy(u => u));
        }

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
            Kernel.Kernel.ContentLinkManager = new ContentLinkManager();
            var unlock = new UnlockManager();
            Kernel.Kernel.UnlockManager = unlock;
            var unlocked = new List<IContent>();
            unlock.Unlocked += c => unlocked.Add(c);
            var cm = session.Classifications;
            var byScan = Session.Uid(cm.GetUnlockByScanClassification());
            var group = new[] { byScan, Session.Uid(cm.GetUnlockGroupByScanClassification()) };
            var doorA = session.Add("Door A", group, ("UNLOCK_CODE", "G1"));
            var doorB = session.Add("Door B", group, ("UNLOCK_CODE", "G1"));
            var gate = session.Add("Gate", group, ("UNLOCK_CODE", "G2"));
            var cabinet = session.Add("Cabinet", new[] { byScan });
            var open = session.Add("Shelf", new Guid[0]);
            IContent[] all = { doorA, doorB, gate, cabinet, open };
            Assert.Equal(new[] { true, true, true, true, false }, all.Select(unlock.IsLocked));

            doorA.OnFound();
            doorB.OnFound();
            cabinet.OnFound();

            Assert.Equal(new[] { false, false, true, false, false }, all.Select(unlock.IsLocked));
            Assert.Equal(new IContent[] { doorA }, unlocked);
            Thread.Sleep(20);
            unlock.SetTimeOut(0);
            Assert.Equal(new[] { true, true, true, true, false }, all.Select(unlock.IsLocked));
        }

        [Fact]
        public void RedliningCreatesAMarkedUpCopyOfTheDocumentsClass()
        {
            var session = new Session();
            var cm = session.Classifications;
            var redlinedClass = Session.Definition("Redline", new[] { Session.Uid(cm.GetRedLinedFileDocumentClassification()) }, ("FILETYPE", false), ("DESCR", false));
            var planClass = Session.Definition("Plan", new[] { Session.Uid(cm.GetFileDocumentClassification()) }, ("FILETYPE", false));
            planClass.AddChildDefinition(redlinedClass.UID);
            session.Provider.Setup(p => p.GetMetaDefinitions()).Returns(new DataProviderMetaDefinitionResult { ResultList = new IMetaDefinition[] { planClass, redlinedClass } });
            session.Provider.Setup(p => p.CreateNewContentObject(It.IsAny<IMetaDefinition>(), null)).Returns<IMetaDefinition, Guid?>((m, parent) => Session.Create(m, ""));
            var plan = Session.Create(planClass, "Plan");
            ((Property<string>)plan["FILETYPE"]).Value = "*.pdf";
            var photo = session.Add("Photo", new Guid[0]);
            var redlining = new RedliningManager(session.Provider.Object);

            Assert.True(redlining.RegisterItem(plan));
            var copy = redlining.ExecuteRedlining(plan, new byte[] { 1 });

            Assert.Equal(redlinedClass.UID, copy.MetaUID);
            Assert.True(copy.IsNewContentUI);
            Assert.Equal(new[] { "Plan_REDLINED", "REDLINED" }, copy.DisplayStrings);
            Assert.Equal(("*.pdf", "Plan_REDLINED"), ((string)((WinXContent)copy)["FILETYPE"].GenericValue, (string)((WinXContent)copy)["DESCR"].GenericValue));
            Assert.False(redlining.ItemRegistered(plan));
            Assert.False(redlining.IsRedliningPossible(photo));
            Assert.Null(redlining.ExecuteRedlining(photo, new byte[] { 1 }));
        }

        [Fact]
        public void PopupDocumentIsAnnouncedOnceWhenItsBytesArrive()
        {
            var session = new Session();
            var cm = session.Classifications;
            var notice = session.Add("Safety notice", new[] { Session.Uid(cm.GetPopUpFIleDocumentClassification()) }, ("FILETYPE", "*.pdf"));
            var other = session.Add("Manual", new[] { Session.Uid(cm.GetFileDocumentClassification()) }, ("FILETYPE", "*.pdf"));
            session.Provider.Setup(p => p.LoadDocument(notice.UID, true)).Returns(new DataProviderDocumentResult { DocumentId = notice.UID, LoadData = true });
            var popups = new PopupObjectManager(session.Provider.Object);
            var shown = new List<(IWinXContent, byte[])>();
            popups.PopUpDocumentAvailable += (content, e) => shown.Add((content, ((DataProviderDocumentResult)e).Result));
            void Changed(params IWinXContent[] contents) => session.Provider.Raise(p => p.ContentChanged += null,
                session.Provider.Object, new DataProviderContentResult { ResultList = contents });

            Changed(other, notice);
            Assert.Empty(shown);
            session.Provider.Raise(p => p.DocumentDownloaded += null, session.Provider.Object,
                new DataProviderDocumentResult { DocumentId = notice.UID, Result = new byte[] { 7 } });
            Changed(notice);

            Assert.Equal(new[] { ((IWinXContent)notice, new byte[] { 7 }) }, shown);
            session.Provider.Verify(p => p.LoadDocument(It.IsAny<Guid>(), It.IsAny<bool>()), Times.Once());
        }
    }
}
