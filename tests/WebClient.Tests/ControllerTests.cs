/*
 * Calls the web client's controllers directly through a WebSession instead of over HTTP, against
 * an in-process ServiceSide. The SignedIn fixture opens one service side and logs one session in
 * for the whole of ControllerTests, so objects loaded, created or deleted and the entries in Calls
 * carry over from one test to the next. SessionTests make their own server and session for cases
 * that need no login or a stopped service. An action's result is read either as a ViewResult's
 * model or as a RedirectToRouteResult's route values.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using CYVIVEX.WebClient.Controllers;
using CYVIVEX.WebClient.Models;
using Xunit;
using static CYVIVEX.Tests.WebClient.ServiceSide;

namespace CYVIVEX.Tests.WebClient
{
    /// <summary>A signed-in session against the service side, shared by the controller tests.</summary>
    public sealed class SignedIn : IAsyncLifetime
    {
        /// <summary>
        /// Declared before Session, so the service side is up before the session is created and
        /// before InitializeAsync logs it in.
        /// </summary>
        public readonly ServiceSide Server = new ServiceSide();
        internal readonly WebSession Session = new WebSession();

        /// <summary>
        /// xUnit runs this once before the class's first test; a failed login fails every test that
        /// uses the fixture.
        /// </summary>
        public async Task InitializeAsync()
        {
            Assert.True(await Session.Login(Password));
        }

        /// <summary>
        /// The session is disposed before the service side that it talks to.
        /// </summary>
        public Task DisposeAsync()
        {
            Session.Dispose();
            Server.Dispose();
            return Task.CompletedTask;
        }
    }

    public class ControllerTests : IClassFixture<SignedIn>
    {
        readonly SignedIn s;

        public ControllerTests(SignedIn signedIn)
        {
            s = signedIn;
        }

        /// <summary>
        /// Only for actions expected to render a view; a redirect makes the cast throw.
        /// </summary>
        static T Model<T>(ActionResult result) => (T)((ViewResult)result).Model;

        /// <summary>
        /// Checks up to 200 times, 50 ms apart (about ten seconds), then asserts once more so a
        /// timeout fails with the latest state.
        /// </summary>
        internal static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++) await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public async Task LoginSignsTheSessionIn()
        {
            Assert.True(s.Session.Provider.IsSignedIn);
            Assert.Equal("anna", s.Session.Provider.LoginName);
        }

        [Fact]
        public async Task RootListsTheRootObjectsAndIndexOneLevelWithItsRoute()
        {
            var root = Model<CYVIVEXContentListViewModel>(await s.Session.Controller<CYVIVEXContentListController>().Root());
            // The names are sorted before comparing, so the order the roots arrive in does not
            // matter.
            Assert.Equal(new[] { "Manual", "P-1" }, root.ContentItems.Select(c => c.Content.DisplayStrings[0]).OrderBy(n => n));

            var level = Model<CYVIVEXContentListViewModel>(await s.Session.Controller<CYVIVEXContentListController>().Index(PumpId));
            Assert.Equal("P-1", level.Owner.DisplayStrings[0]);
            Assert.Contains("Seal", level.ContentItems.Select(c => c.Content.DisplayStrings[0]));
            // The pump's class has one visible property, Name.
            Assert.Equal("Name", level.VisibleProperties.Single().ID);

            // The level notes how its children were reached: a child's page shows the way back to the pump.
            var child = Model<CYVIVEXContentListViewModel>(await s.Session.Controller<CYVIVEXContentListController>().Index(GasketId));
            Assert.Equal(PumpId, child.NavigateBackItem.BackUID);
            Assert.Equal("P-1", child.NavigateBackItem.BackName);
        }

        [Fact]
        public async Task PropertyListShowsTheVisibleProperties()
        {
            var model = Model<CYVIVEXPropertyListViewModel>(await s.Session.Controller<CYVIVEXPropertyListController>().Index(PumpId));
            var name = model.EditModels.Single();
            Assert.Equal(("Name", "P-1", true), (name.ID, name.DisplayValue, name.IsWriteable));
        }

        [Fact]
        public async Task EditThenSaveCommitsThePostedValue()
        {
            var edit = Model<CYVIVEXPropertyListViewModel>(await s.Session.Controller<CYVIVEXPropertyListController>().Edit(SealId));
            Assert.Equal("Seal", edit.EditModels.Single().Value);

            var posted = new CYVIVEXPropertyListViewModel { OwnerUID = SealId };
            posted.EditModels.Add(new CYVIVEXPropertyViewModel { ID = "Name", Value = "Seal (worn)" });
            // Save gets the posted model and a null second argument; on success it redirects back
            // to the saved object.
            var result = (RedirectToRouteResult)await s.Session.Controller<CYVIVEXPropertyListController>().Save(posted, null);

            Assert.Contains("update:" + SealId + " Seal (worn)", s.Server.Calls);
            Assert.Equal(SealId, result.RouteValues["uid"]);
        }

        [Fact]
        public async Task CreateOpensANewChildWhichSaveCreatesOnTheServer()
        {
            // These values act as the posted form fields that Create reads: the owner and the
            // class of the new child.
            var form = new NameValueCollection { { "ContentList.OwnerUID", PumpId.ToString() }, { "ContentList.NewChildMetaDefinition", PumpClass.ToString() } };
            var created = (RedirectToRouteResult)await s.Session.Controller<CYVIVEXContentListController>(form).Create(new CYVIVEXContentListViewModel());
            Assert.Equal("Edit", created.RouteValues["action"]);
            var uid = (Guid)created.RouteValues["uid"];

            // The object just created exists only locally, so Edit is told it is new and who its
            // parent is, and marks the owner as temporary.
            var edit = Model<CYVIVEXPropertyListViewModel>(await s.Session.Controller<CYVIVEXPropertyListController>().Edit(uid, true, PumpId));
            Assert.True(edit.IsTemporaryOwner);

            var posted = new CYVIVEXPropertyListViewModel { OwnerUID = uid, OwnerParentUid = PumpId, IsTemporaryOwner = true };
            posted.EditModels.Add(new CYVIVEXPropertyViewModel { ID = "Name", Value = "Bearing" });
            // Saving a temporary owner creates it under its parent at the service and redirects to
            // the parent.
            var saved = (RedirectToRouteResult)await s.Session.Controller<CYVIVEXPropertyListController>().Save(posted, null);

            Assert.Contains("create:" + uid + " under " + PumpId, s.Server.Calls);
            Assert.Equal(PumpId, saved.RouteValues["uid"]);
        }

        [Fact]
        public async Task DeleteCommitsTheDeletionAndGoesBackToTheParent()
        {
            // The pump's level is listed first, so the gasket has been reached from the pump as a
            // browser would reach it.
            await s.Session.Controller<CYVIVEXContentListController>().Index(PumpId);
            var result = (RedirectToRouteResult)await s.Session.Controller<CYVIVEXContentListController>().Delete(GasketId);

            Assert.Equal(PumpId, result.RouteValues["uid"]);
            await WaitFor(() => s.Server.Calls.Contains("update:" + GasketId + " deleted"));
        }

        [Fact]
        public async Task DownloadDocumentSendsTheFileOfTheDocument()
        {
            // A null result means the file was written straight into the session's response;
            // LastResponse holds its bytes.
            Assert.Null(await s.Session.Controller<CYVIVEXContentListController>().DownloadDocument(ManualId, false));

            Assert.Equal(ManualFile, s.Session.LastResponse.ToArray());
            Assert.Contains("download:" + ManualId, s.Server.Calls);
        }

        [Fact]
        public async Task SearchForAMarkerNoObjectCarriesShowsTheOwnersList()
        {
            // No object carries marker 17, so the search falls back to the owner's list.
            var model = Model<CYVIVEXContentListViewModel>(await s.Session.Controller<CYVIVEXContentListController>().Search("17", PumpId));
            Assert.Equal(PumpId, model.OwnerUID);
        }

        [Fact]
        public async Task CancelCommitsNothing()
        {
            int calls = s.Server.Calls.Count;
            var posted = new CYVIVEXPropertyListViewModel { OwnerUID = PumpId };
            posted.EditModels.Add(new CYVIVEXPropertyViewModel { ID = "Name", Value = "P-2" });

            // A btnCancel field in the form turns Save into a cancel: it redirects to the object
            // and commits nothing.
            var cancel = s.Session.Controller<CYVIVEXPropertyListController>(new NameValueCollection { { "btnCancel", "Cancel" } });
            var back = (RedirectToRouteResult)await cancel.Save(posted, null);
            Assert.Equal(PumpId, back.RouteValues["uid"]);
            Assert.Equal(calls, s.Server.Calls.Count);
        }
    }

    public class SessionTests
    {
        [Fact]
        public async Task WithoutLoginTheListsAnswerEmptyAndAWrongPasswordDoesNotSignIn()
        {
            using (var server = new ServiceSide())
            using (var session = new WebSession())
            {
                // Without a login the root list comes back empty rather than failing.
                var root = (ViewResult)await session.Controller<CYVIVEXContentListController>().Root();
                Assert.Empty(((CYVIVEXContentListViewModel)root.Model).ContentItems);

                Assert.False(await session.Login("wrong"));
                Assert.False(session.Provider.IsSignedIn);
                // A failed login leaves the login name empty.
                Assert.Equal("", session.Provider.LoginName);
            }
        }

        [Fact]
        public async Task ASaveOfACommitTheServiceSideRefusesShowsTheFormWithTheError()
        {
            using (var server = new ServiceSide())
            using (var session = new WebSession())
            {
                Assert.True(await session.Login(Password));
                // The pump's level is loaded while the service still runs, so the seal is known
                // locally when the service stops.
                await session.Controller<CYVIVEXContentListController>().Index(PumpId);
                // Stopped, the service side refuses the commit's connection.
                server.Dispose();

                var posted = new CYVIVEXPropertyListViewModel { OwnerUID = SealId };
                posted.EditModels.Add(new CYVIVEXPropertyViewModel { ID = "Name", Value = "Seal (worn)" });
                var controller = session.Controller<CYVIVEXPropertyListController>();
                // The posted model itself comes back in the view, and the model state holds the
                // error.
                Assert.Same(posted, ((ViewResult)await controller.Save(posted, null)).Model);
                Assert.False(controller.ModelState.IsValid);
            }
        }
    }
}
