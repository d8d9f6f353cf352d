using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CYVIVEX.WebClient.Models;

namespace CYVIVEX.WebClient
{
    /// <summary>
    /// The web application: the default MVC route, and per session the navigation memories the controllers read.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }

        protected void Session_Start()
        {
            Session["NavigationMemory"] = new NavigationMemory();
            Session["TreeMemory"] = new NavigationMemory();
        }
    }
}
