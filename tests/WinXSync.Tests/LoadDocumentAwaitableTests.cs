/*
 * Checks that LoadDocumentAwaitable returns the bytes of a file document found in the provider's
 * cache. For an unknown GUID it must wait out TimeOut and return null, not the document of an
 * earlier load. OneDocumentProvider finds only its Stored GUID and treats every object as a file
 * document whose DocumentInfo carries the content's UID. The storage mock hands back {7} for any
 * document, so only the lookup decides the result.
 */
using System;
using System.Threading.Tasks;
using CYVIVEX.WinX.DataProvider;
using CYVIVEX.WinX.DataProvider.Classes.ContentFactory;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;
using Moq;
using Xunit;
using static CYVIVEX.Tests.WinXSync.Session;

namespace CYVIVEX.Tests.WinXSync
{
    public class LoadDocumentAwaitableTests
    {
        // A provider whose cache holds one file document; the storage has its bytes.
        sealed class OneDocumentProvider : DataProviderAwaitable
        {
            public readonly Guid Stored = Guid.NewGuid();

            public OneDocumentProvider(IDocumentStorage storage) : base(new DataServiceObjectFactory(), storage, null) { }

            /// <summary>
            /// Only Stored resolves, to a Moq stub whose UID is that GUID. Every other GUID gives
            /// null.
            /// </summary>
            public override IWinXContent GetLocalContentObject(Guid uid) => uid == Stored ? Mock.Of<IWinXContent>(c => c.UID == uid) : null;
            protected override bool IsFileDocumentObject(IWinXContent docContentObj) => true;
            protected override bool IsTextDocumentObject(IWinXContent docContentObj) => false;
            public override DocumentInfo GetDocumentInfo(IWinXContent docContentObj) => new DocumentInfo { DocumentID = docContentObj.UID };
        }

        [Fact]
        public async Task ALoadWhoseWaitTimesOutReturnsNoDocumentOfAnEarlierLoad()
        {
            var storage = new Mock<IDocumentStorage>();
            storage.Setup(s => s.LoadDocument(It.IsAny<DocumentInfo>())).ReturnsAsync(new byte[] { 7 });
            // A short TimeOut keeps the second call's wait brief.
            var provider = new OneDocumentProvider(storage.Object) { TimeOut = 200 };

            // The first load succeeds and returns {7} from the storage mock.
            Assert.Equal(new byte[] { 7 }, (await Within(provider.LoadDocumentAwaitable(provider.Stored, false))).Result);
            // An unknown document brings no download event, so the wait ends after TimeOut without a document.
            Assert.Null(await Within(provider.LoadDocumentAwaitable(Guid.NewGuid())));
        }
    }
}
