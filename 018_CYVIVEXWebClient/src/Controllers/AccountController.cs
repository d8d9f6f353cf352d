using System.Threading.Tasks;
using System.Web.Mvc;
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
        /// Goes to the content root once signed in; otherwise shows the page again with the provider's answer.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ActionResult> Login(string login, string password)
        {
            if (await SessionDataProvider.ConnectAwaitable(login, password, WebConfigHelper.GetDataProviderSettings()))
            {
                return RedirectToAction("Root", "CYVIVEXContentList");
            }

            var answer = SessionDataProvider.LastLoginResult;
            ViewBag.Message = "Login failed: " + answer?.Type + (answer?.AuthenticationResult != null ? ", error code " + answer.AuthenticationResult.ErrorCode : "");
            return View();
        }
    }
}
