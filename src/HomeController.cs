/*
 * Renders the home dashboard from a single metrics call. The optional date is normalized to
 * yyyy-MM-dd and sent to the ObtenerMetricasGenerales endpoint, and the Data object of the wrapped
 * JSON reply becomes the view model. The other two actions only set a message for plain pages.
 */
using Kashio_FrontEnd.Models.Dashboard;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Web;
using System.Web.Mvc;

namespace Kashio_FrontEnd.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index(string fechaConsulta)
        {
            // A missing date becomes the current time, which is parsed back under the same
            // culture; an unparseable value makes DateTime.Parse throw FormatException.
            if (fechaConsulta == null)
            {
                fechaConsulta = System.DateTime.Now.ToString();
            }

            // Convertir a DateTime
            DateTime fecha = DateTime.Parse(fechaConsulta);

            // Formatear a "yyyy-MM-dd"
            string fechaFormateada = fecha.ToString("yyyy-MM-dd");
            ViewBag.fechaConsultaFormateada = fechaFormateada;
            ViewBag.fechaActualizacion = DateTime.Now;

            string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BackendApiUrl"] + "ObtenerMetricasGenerales?fecha=" + fechaFormateada;

            using (HttpClient httpClient = new HttpClient())
            {
                // Opcional: añadir encabezados si se requieren (e.g., tokens)
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("token1");

                HttpResponseMessage response = httpClient.GetAsync(apiUrl).Result;
                // A non-success status throws here and is not caught, so the page does not render.
                response.EnsureSuccessStatusCode();

                string jsonResponse = response.Content.ReadAsStringAsync().Result;

                // The reply is an envelope: only its Data member is read, matched
                // case-insensitively, and any other members in the JSON are ignored.
                var apiResponse = JsonSerializer.Deserialize<ApiResponse>(
                        jsonResponse,
                        new JsonSerializerOptions { PropertyNameCaseInsensitive = true }
                    );

                return View(apiResponse.Data);

            }

        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }

        /// <summary>
        /// Models only the part of the reply envelope that the page needs.
        /// </summary>
        public class ApiResponse
        {
            public MetricaGeneral Data { get; set; }
        }
    }
}
