/*
 * Shows debt pages and resends one debt, identified by company and operation, through a PUT to the
 * service named by the DeudasApiUrl setting. The result page shows either the service's reply or
 * the error message. Both route values are escaped by a helper before they go into the URL.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Kashio_FrontEnd.Controllers
{
    public class DeudaController : Controller
    {
        // GET: Deuda
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Hands the two query values to the view unchanged.
        /// </summary>
        public ActionResult Detalle(string empresa, string operacion)
        {
            ViewBag.empresa = empresa;
            ViewBag.operacion = operacion;

            return View();
        }

        /// <summary>
        /// The request must carry a valid antiforgery token from the posted form, and no
        /// Authorization header is set for this call.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ReenviarToKashio(string empresa, string operacion)
        {
            //Reenvio a
            var apiUrl = System.Configuration.ConfigurationManager.AppSettings["DeudasApiUrl"] + "reenviar-deuda/"+SegmentoRuta(operacion)+"/"+ SegmentoRuta(empresa);

            using (HttpClient httpClient = new HttpClient())
            {
                // Any failure, including a non-success status raised by EnsureSuccessStatusCode,
                // is caught, so the page always renders, with the exception message shown in place
                // of the reply.
                try
                {
                    var content = new StringContent(""  // Cuerpo vacío (PUT no requiere body)
                                        , Encoding.UTF8, "application/json");

                    HttpResponseMessage response = httpClient.PutAsync(apiUrl, content).Result;
                    response.EnsureSuccessStatusCode();

                    string jsonResponse = response.Content.ReadAsStringAsync().Result;
                    ViewBag.ApiResponse = jsonResponse;
                }
                catch (Exception ex)
                {
                    ViewBag.ApiResponse = ex.Message;
                }
            }

            return View();
        }

        /// <summary>
        /// EscapeDataString leaves dots unescaped, so they are encoded here as well, which keeps
        /// values such as ".." from acting as path steps; "a.b/c" becomes "a%2Eb%2Fc", and null
        /// becomes an empty segment.
        /// </summary>
        private static string SegmentoRuta(string valor)
        {
            return Uri.EscapeDataString(valor ?? string.Empty).Replace(".", "%2E");
        }
    }
}
