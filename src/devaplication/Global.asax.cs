/*
 * Registers the single default route at application start, so every URL resolves to a controller,
 * action and optional id.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace devaplication
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // An empty path resolves to controller Usuarios, action Login; "/Home/PaginaInicial"
            // reaches HomeController.PaginaInicial.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Usuarios", action = "Login", id = UrlParameter.Optional });
        }
    }
}
