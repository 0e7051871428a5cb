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
            StandIn.Start(5091);
        }

        static MetricaGeneral Metricas(string fecha)
        {
            return (MetricaGeneral)((ViewResult)new HomeController().Index(fecha)).Model;
        }

        static List<KSIO_DEUDA> Filas(ActionResult result)
        {
            return (List<KSIO_DEUDA>)((ViewResult)result).Model;
        }

        [Fact]
        public void HomeIndexShowsTheMetricsOfTheDate()
        {
            var metricas = Metricas("2026-12-01");
            Assert.Equal(new[] { 7, 4, 2 }, new[] { metricas.TotalDeudas, metricas.DeudasSinKashioId, metricas.DeudasConAsientoCobro });
            Assert.Equal(3, Metricas("2026-12-02").TotalDeudas);
        }

        [Fact]
        public void MissingDateMeansToday()
        {
            var result = (ViewResult)new HomeController().Index(null);
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), result.ViewData["fechaConsultaFormateada"]);
        }

        [Fact]
        public void AboutAndContactSetTheirMessage()
        {
            Assert.Equal("Your application description page.", ((ViewResult)new HomeController().About()).ViewData["Message"]);
            Assert.Equal("Your contact page.", ((ViewResult)new HomeController().Contact()).ViewData["Message"]);
        }

        [Fact]
        public void DebtsWithoutKashioIdOfTheDate()
        {
            Assert.Equal(new[] { 1, 3, 4, 7 }, Filas(new DashbaordController().MostrarDeudasSinKashioId("2026-12-01")).Select(d => d.DEUDA_IDDEUDA));
        }

        [Fact]
        public void DebtsWithPostedCollectionEntryOfTheDate()
        {
            Assert.Equal(new[] { 2, 5 }, Filas(new DashbaordController().MostrarDeudasConAsientoCobro("2026-12-01")).Select(d => d.DEUDA_IDDEUDA));
        }

        [Fact]
        public void SummaryPerStateAddsTheCountsOfAllCompanies()
        {
            var result = (ViewResult)new DashbaordController().MostrarDeudasPorEmpresaAndEstado("2026-12-01");
            Assert.Equal(6, Filas(result).Count);
            var resumen = (List<KSIO_DEUDA>)result.ViewData["ResumenPorEstado"];
            Assert.Equal(new[] { "PENDIENTE 4", "PAGADA 2", "ANULADA 1" }, resumen.Select(r => r.DEUDA_OPERACION + " " + r.DEUDA_IDDEUDA));
        }
    }
}
