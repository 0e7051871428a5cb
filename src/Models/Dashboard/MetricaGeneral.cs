/*
 * Debt counts for one date: the total, those lacking a Kashio id, and those with a collection
 * entry.
 */
namespace Kashio_FrontEnd.Models.Dashboard
{
    public class MetricaGeneral
    {
        public int TotalDeudas { get; set; }
        public int DeudasSinKashioId { get; set; }
        public int DeudasConAsientoCobro { get; set; }
    }
}
