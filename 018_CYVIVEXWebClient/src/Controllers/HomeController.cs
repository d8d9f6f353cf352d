/*
 * Serves four MVC pages: each action awaits a one-millisecond delay, then returns the view
 * matching its action name, and all but Index first put a page message in ViewBag for that view.
 */
using System.Threading.Tasks;
using System.Web.Mvc;

namespace CYVIVEX.WebClient.Controllers
{
    public class HomeController : CYVIVEXControllerBase
    {
        public async Task<ActionResult> Index()
        {
            // The delay does not change the result.
            await Task.Delay(1);
            return View();
        }

        public async Task<ActionResult> About()
        {
            await Task.Delay(1);
            // ViewBag.Message is set before View() so the rendered view can read it.
            ViewBag.Message = "Application description page.";

            return View();
        }

        public async Task<ActionResult> Contact()
        {
            await Task.Delay(1);
            ViewBag.Message = "Contact page.";

            return View();
        }

        public async Task<ActionResult> Support()
        {
            await Task.Delay(1);
            ViewBag.Message = "Support page.";

            return View();
        }
    }
}
