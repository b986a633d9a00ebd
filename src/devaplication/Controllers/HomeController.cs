/*
 * Controller whose PaginaInicial action renders its view by the default view-name convention.
 */
using System.Web.Mvc;

namespace devaplication.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult PaginaInicial()
        {
            return View();
        }
    }
}
