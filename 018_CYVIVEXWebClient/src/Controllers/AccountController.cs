using System.Threading.Tasks;
using System.Web.Mvc;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.WebClient.Config;

namespace CYVIVEX.WebClient.Controllers
{
    /// <summary>
    /// Signs the session's data provider in with a login and password at the service the settings name.
    /// </summary>
    public class AccountController : CYVIVEXControllerBase
    {
        [HttpGet]
        public ActionResult Login()
        {
            return View();
        }

        /// <summary>
        /// Goes to the content root once signed in and the provider has the root objects (it loads them after the
        /// connect); otherwise shows the page again with the provider's answer.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> Login(string login, string password)
        {
            var available = new TaskCompletionSource<bool>();
            InfrastructureAndRootObjectsAvailableHandler handler = sender => available.TrySetResult(true);
            SessionDataProvider.InfrastructureAndRootObjectsAvailable += handler;
            try
            {
                if (await SessionDataProvider.ConnectAwaitable(login, password, WebConfigHelper.GetDataProviderSettings()))
                {
                    await available.Task;
                    return RedirectToAction("Root", "CYVIVEXContentList");
                }
            }
            finally
            {
                SessionDataProvider.InfrastructureAndRootObjectsAvailable -= handler;
            }

            var answer = SessionDataProvider.LastLoginResult;
            ViewBag.Message = "Login failed: " + answer?.Type + (answer?.AuthenticationResult != null ? ", error code " + answer.AuthenticationResult.ErrorCode : "");
            return View();
        }
    }
}
