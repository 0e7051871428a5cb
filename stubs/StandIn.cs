// Stand-in for the dashboard backend and the debts service: answers computed from deudas.json, resends kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;

namespace Stubs
{
    public class Deuda
    {
        public int Id { get; set; }
        public string Fecha { get; set; }
        public string Empresa { get; set; }
        public string Operacion { get; set; }
        public string Estado { get; set; }
        public string KashioId { get; set; }
        public string AsientoCobro { get; set; }
    }

    public static class StandIn
    {
        static List<Deuda> deudas;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port)
        {
            deudas = JsonSerializer.Deserialize<List<Deuda>>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "deudas.json")),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        static void Answer(HttpListenerContext ctx)
        {
            var path = ctx.Request.RawUrl.Split('?')[0].Split('/').Select(Uri.UnescapeDataString).ToArray();
            var dia = deudas.Where(d => d.Fecha == ctx.Request.QueryString["fecha"]);
            var accion = path.Last();
            object answer = null;
            byte[] body;
            lock (deudas)
            {
                if (ctx.Request.HttpMethod == "PUT")
                {
                    var deuda = deudas.FirstOrDefault(d => d.Operacion == path[path.Length - 2] && d.Empresa == path[path.Length - 1]);
                    if (deuda != null)
                    {
                        deuda.KashioId = deuda.KashioId ?? "KS-" + deuda.Id;
                        answer = new { mensaje = "Deuda reenviada a Kashio", kashioId = deuda.KashioId };
                    }
                }
                else if (accion == "ObtenerMetricasGenerales")
                    answer = new { data = new { totalDeudas = dia.Count(), deudasSinKashioId = dia.Count(d => d.KashioId == null), deudasConAsientoCobro = dia.Count(d => d.AsientoCobro != null) } };
                else if (accion == "ObtenerDeudasSinKashioId")
                    answer = dia.Where(d => d.KashioId == null).Select(Fila);
                else if (accion == "ObtenerValidacionCobroAX")
                    answer = dia.Where(d => d.AsientoCobro != null).Select(Fila);
                else if (accion == "ObtenerDeudasPorEmpresaAndEstado")
                    answer = dia.GroupBy(d => new { d.Empresa, d.Estado })
                        .Select(g => new { DEUDA_EMPRESA = g.Key.Empresa, DEUDA_OPERACION = g.Key.Estado, DEUDA_IDDEUDA = g.Count() });
                body = JsonSerializer.SerializeToUtf8Bytes(answer);
            }
            ctx.Response.StatusCode = answer == null ? 404 : 200;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static object Fila(Deuda d)
        {
            return new { DEUDA_IDDEUDA = d.Id, DEUDA_EMPRESA = d.Empresa, DEUDA_OPERACION = d.Operacion };
        }
    }
}
