/*
 * Serves three debt report pages that each take an optional query date, normalize it to
 * yyyy-MM-dd, fetch a JSON list of KSIO_DEUDA records for that day from a different backend
 * endpoint, and render it. Every action follows the same path: parse the date, store it and the
 * current time in ViewBag, build the URL from the BackendApiUrl app setting, call the endpoint
 * with a new HttpClient while blocking on each asynchronous result, and deserialize the reply.
 * Only the company-and-state page does extra work, grouping the records into a per-operation
 * summary for its view.
 */
using Kashio_FrontEnd.Models.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Web;
using System.Web.Mvc;

namespace Kashio_FrontEnd.Controllers
{
    public class DashbaordController : Controller
    {
        public ActionResult MostrarDeudasSinKashioId(string fechaConsulta)
        {
            // A missing date becomes the current time as text, which DateTime.Parse reads back
            // under the same current culture, so the round trip yields today; an unparseable value
            // makes Parse throw FormatException, which is not caught here.
            if (fechaConsulta == null)
            {
                fechaConsulta = System.DateTime.Now.ToString();
            }

            // Convertir a DateTime
            DateTime fecha = DateTime.Parse(fechaConsulta);

            // Formatear a "yyyy-MM-dd"
            string fechaFormateada = fecha.ToString("yyyy-MM-dd");
            // The view gets the normalized day, which may be written differently from what the
            // caller typed, plus the time the data was fetched.
            ViewBag.fechaConsultaFormateada = fechaFormateada;
            ViewBag.fechaActualizacion = DateTime.Now;

            // The endpoint name is appended directly, so the BackendApiUrl setting must end with a
            // path separator; the date needs no escaping because it holds only digits and hyphens.
            string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BackendApiUrl"] + "ObtenerDeudasSinKashioId?fecha="+ fechaFormateada;

            // The one-argument AuthenticationHeaderValue constructor sets only the scheme, so the
            // literal becomes the whole Authorization value with no parameter.
            using (HttpClient httpClient = new HttpClient())
            {
                // Opcional: añadir encabezados si se requieren (e.g., tokens)
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("token1");

                HttpResponseMessage response = httpClient.GetAsync(apiUrl).Result;
                // A non-success status throws HttpRequestException here, and it is not caught, so
                // the request fails instead of rendering the view.
                response.EnsureSuccessStatusCode();

                string jsonResponse = response.Content.ReadAsStringAsync().Result;

                // Case-insensitive matching lets JSON property names in any casing map onto the
                // upper-case model properties.
                List<KSIO_DEUDA> deudas = JsonSerializer.Deserialize<List<KSIO_DEUDA>>(
                        jsonResponse,
                        new JsonSerializerOptions { PropertyNameCaseInsensitive = true }
                    );

               

                return View(deudas);

            }
        }


        public ActionResult MostrarDeudasPorEmpresaAndEstado(string fechaConsulta)
        {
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

            string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BackendApiUrl"] + "ObtenerDeudasPorEmpresaAndEstado?fecha=" + fechaFormateada;

            using (HttpClient httpClient = new HttpClient())
            {
                // Opcional: añadir encabezados si se requieren (e.g., tokens)
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("token1");

                HttpResponseMessage response = httpClient.GetAsync(apiUrl).Result;
                response.EnsureSuccessStatusCode();

                string jsonResponse = response.Content.ReadAsStringAsync().Result;

                // After deserializing, the code groups the records by DEUDA_OPERACION into new
                // KSIO_DEUDA objects that carry only the key and the sum of DEUDA_IDDEUDA; for
                // operations A, A and B with values 1, 2 and 5, the summary holds A=3 and B=5, in
                // order of first appearance.
                List<KSIO_DEUDA> deudas = JsonSerializer.Deserialize<List<KSIO_DEUDA>>(
                        jsonResponse,
                        new JsonSerializerOptions { PropertyNameCaseInsensitive = true }
                    );

                // Agrupar por DEUDA_OPERACION y sumar DEUDA_IDDEUDA
                var resumenPorEstado = deudas
                    .GroupBy(d => d.DEUDA_OPERACION)
                    .Select(g => new KSIO_DEUDA
                    {
                        DEUDA_OPERACION = g.Key,
                        DEUDA_IDDEUDA = g.Sum(d => d.DEUDA_IDDEUDA)
                    })
                    .ToList();

                // Guardar en ViewBag
                ViewBag.ResumenPorEstado = resumenPorEstado;

                // The full list is the model, while the grouped summary reaches the view through
                // ViewBag.ResumenPorEstado.
                return View(deudas);

            }
        }


        /// <summary>
        /// The endpoint name, ObtenerValidacionCobroAX, differs from the action name; its list is
        /// rendered exactly as received.
        /// </summary>
        public ActionResult MostrarDeudasConAsientoCobro(string fechaConsulta)
        {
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

            string apiUrl = System.Configuration.ConfigurationManager.AppSettings["BackendApiUrl"] + "ObtenerValidacionCobroAX?fecha=" + fechaFormateada;

            using (HttpClient httpClient = new HttpClient())
            {
                // Opcional: añadir encabezados si se requieren (e.g., tokens)
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("token1");

                HttpResponseMessage response = httpClient.GetAsync(apiUrl).Result;
                response.EnsureSuccessStatusCode();

                string jsonResponse = response.Content.ReadAsStringAsync().Result;

                List<KSIO_DEUDA> deudas = JsonSerializer.Deserialize<List<KSIO_DEUDA>>(
                        jsonResponse,
                        new JsonSerializerOptions { PropertyNameCaseInsensitive = true }
                    );


                return View(deudas);

            }
        }


    }
}
