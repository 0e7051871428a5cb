/*
 * Debt row of id, company and operation; the per-state summary reuses these fields as count and
 * state.
 */
namespace Kashio_FrontEnd.Models.Dashboard
{
    public class KSIO_DEUDA
    {
        public int DEUDA_IDDEUDA { get; set; }
        public string DEUDA_EMPRESA { get; set; }
        public string DEUDA_OPERACION { get; set; }
    }
}
