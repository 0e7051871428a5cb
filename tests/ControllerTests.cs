using Kashio_FrontEnd.Controllers;
using Kashio_FrontEnd.Models.Dashboard;
using Stubs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Xunit;

namespace Kashio_FrontEnd.Tests
{
    public class ControllerTests
    {
        static ControllerTests()
        {
            // A static constructor runs once before the first test in this class, so only one
            // listener binds port 5091 for every test.
            StandIn.Start(5091);
        }

        static ViewResult Vista(ActionResult result)
        {
            return (ViewResult)result;
        }

        static IEnumerable<int> Ids(ActionResult result)
        {
            return ((List<KSIO_DEUDA>)Vista(result).Model).Select(d => d.DEUDA_IDDEUDA);
        }

        [Fact]
        public void HomeIndexShowsTheMetricsOfTheDate()
        {
            var metricas = (MetricaGeneral)Vista(new HomeController().Index("2026-12-01")).Model;
            // The order is total, without a Kashio id, then with a collection entry: 7, 4 and 2,
            // where the 4 and 2 match the listings checked further down.
            Assert.Equal(new[] { 7, 4, 2 }, new[] { metricas.TotalDeudas, metricas.DeudasSinKashioId, metricas.DeudasConAsientoCobro });
            Assert.Equal(3, ((MetricaGeneral)Vista(new HomeController().Index("2026-12-02")).Model).TotalDeudas);
        }

        [Fact]
        public void MissingDateMeansToday()
        {
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Vista(new HomeController().Index(null)).ViewData["fechaConsultaFormateada"]);
        }

        [Fact]
        public void AboutAndContactSetTheirMessage()
        {
            Assert.Equal("Your application description page.", Vista(new HomeController().About()).ViewData["Message"]);
            Assert.Equal("Your contact page.", Vista(new HomeController().Contact()).ViewData["Message"]);
        }

        [Fact]
        public void DebtsWithoutKashioIdOfTheDate()
        {
            Assert.Equal(new[] { 1, 3, 4, 7 }, Ids(new DashbaordController().MostrarDeudasSinKashioId("2026-12-01")));
        }

        [Fact]
        public void DebtsWithPostedCollectionEntryOfTheDate()
        {
            Assert.Equal(new[] { 2, 5 }, Ids(new DashbaordController().MostrarDeudasConAsientoCobro("2026-12-01")));
        }

        [Fact]
        public void SummaryPerStateAddsTheCountsOfAllCompanies()
        {
            var result = Vista(new DashbaordController().MostrarDeudasPorEmpresaAndEstado("2026-12-01"));
            // The six rows are that day's company and state groups; the summary folds them per
            // state, and 4 + 2 + 1 gives the 7 debts counted by the metrics test.
            Assert.Equal(6, Ids(result).Count());
            var resumen = (List<KSIO_DEUDA>)result.ViewData["ResumenPorEstado"];
            // The comparison is order-sensitive, so the summary must list pending first, then
            // paid, then cancelled.
            Assert.Equal(new[] { "PENDIENTE 4", "PAGADA 2", "ANULADA 1" }, resumen.Select(r => r.DEUDA_OPERACION + " " + r.DEUDA_IDDEUDA));
        }

        [Fact]
        public void IndexAndDetailShowTheDebtAskedFor()
        {
            Assert.NotNull(Vista(new DeudaController().Index()));
            var detalle = Vista(new DeudaController().Detalle("ANDES", "F001.0001")).ViewData;
            Assert.Equal(new[] { "ANDES", "F001.0001" }, new[] { detalle["empresa"], detalle["operacion"] });
        }

        [Fact]
        public void ResendGivesTheDebtAKashioIdOrShowsTheError()
        {
            // The resend gives debt 9 the id KS-9; afterwards only debt 8 of the later date still
            // lacks one, so the next assertion depends on this call having run first.
            Assert.Contains("KS-9", (string)Vista(new DeudaController().ReenviarToKashio("ANDES", "F001.0001")).ViewData["ApiResponse"]);
            Assert.Equal(new[] { 8 }, Ids(new DashbaordController().MostrarDeudasSinKashioId("2026-12-02")));
            // An operation with no matching debt gets a 404, and that error text, not an id, ends
            // up in ApiResponse.
            Assert.Contains("404", (string)Vista(new DeudaController().ReenviarToKashio("ANDES", "F009-0009")).ViewData["ApiResponse"]);
        }
    }
}
