/*
 * Holds placeholder MVC actions for editing a property. The GET action returns its default view
 * after a one-millisecond await, and the POST action redirects to IndexPath, returning the view
 * instead if that throws.
 */
namespace CYVIVEX.WebClient.Controllers
{
    using System;
    using System.Threading.Tasks;
    using System.Web.Mvc;

    public class CYVIVEXPropertyController : CYVIVEXControllerBase
    {
        // GET: CYVIVEXProperty
        public async Task<ActionResult> Edit(Guid? id, string propertyId)
        {
            await Task.Delay(1);

            return View();
        }

        // POST: /CYVIVEXProperty/Edit/5
        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            try
            {
                return this.RedirectToAction(IndexPath);
            }
            catch
            {
                return this.View();
            }
        }
    }
}
