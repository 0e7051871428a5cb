using Kashio_FrontEnd.Controllers;
using Kashio_FrontEnd.Models.Dashboard;
using Stubs;
using System;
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
            Assert.Equal(0, ((MetricaGeneral)result.Model).TotalDeudas);
        }

        [Fact]
        public void AboutAndContactSetTheirMessage()
        {
            Assert.Equal("Your application description page.", ((ViewResult)new HomeController().About()).ViewData["Message"]);
            Assert.Equal("Your contact page.", ((ViewResult)new HomeController().Contact()).ViewData["Message"]);
        }
    }
}
