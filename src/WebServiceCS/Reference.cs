using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace telrero.WebServiceCS
{
    /// <summary>
    /// Referencia al servicio web de validación (wsvalidcs.asmx): un método por método web, en
    /// SOAP 1.1 sobre HTTP a Url. La dirección por defecto es el ajuste TELRERO_WS.
    /// </summary>
    public class ValidacionCS
    {
        const string Espacio = "http://tempuri.org/";
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public ValidacionCS()
        {
            // This setting is read only when the object is built, so a later change reaches new
            // instances only.
            Url = Environment.GetEnvironmentVariable("TELRERO_WS") ?? "http://127.0.0.1:5080/ws/wsvalidcs.asmx";
        }

        public string Url { get; set; }

        public string SincronizacionCelular(string codigo, string cuit, string clave) =>
            Invocar("SincronizacionCelular", ("codigo", codigo), ("cuit", cuit), ("clave", clave));

        public string ValidarDescarga(string codigo) => Invocar("ValidarDescarga", ("codigo", codigo));

        public string ProbarServidor(string idEmpresa) => Invocar("ProbarServidor", ("idEmpresa", idEmpresa));

        public string ConsultarIpPublica(string datos) => Invocar("ConsultarIpPublica", ("datos", datos));

        public string ConsultaActivos() => Invocar("ConsultaActivos");

        public string AgregarCliente(string datos) => Invocar("AgregarCliente", ("datos", datos));

        public string ConfirmarPago(string datos) => Invocar("ConfirmarPago", ("datos", datos));

        public string ConsultarNroPedido(string idCelular) => Invocar("ConsultarNroPedido", ("idCelular", idCelular));

        public string GuardarPedido(Pedidos pedido) => Invocar("GuardarPedido", ("pedido", pedido));

        public string FacturaElectronica(FE factura, string cuit, string clave) =>
            Invocar("FacturaElectronica", ("factura", factura), ("cuit", cuit), ("clave", clave));

        string Invocar(string metodo, params (string nombre, object valor)[] parametros)
        {
            XNamespace ns = Espacio;
            XElement cuerpo = new XElement(ns + metodo, parametros.Select(p => Elemento(p.nombre, p.valor)));
            XDocument sobre = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", cuerpo)));

            //Por WebRequest, como las referencias web, así la red del dispositivo lo alcanza
            WebRequest pedido = WebRequest.Create(Url);
            pedido.Method = "POST";
            pedido.ContentType = "text/xml; charset=utf-8";
            pedido.Headers.Add("SOAPAction", "\"" + Espacio + metodo + "\"");
            byte[] datos = Encoding.UTF8.GetBytes(sobre.ToString());
            // The body must be written before GetResponse. Once the response is asked for, it can
            // no longer be written.
            using (Stream salida = pedido.GetRequestStream())
                salida.Write(datos, 0, datos.Length);
            try
            {
                using WebResponse respuesta = pedido.GetResponse();
                // The answer is the text of the first <metodo>Result element. An answer without
                // one makes First() throw InvalidOperationException.
                return XDocument.Load(respuesta.GetResponseStream()).Descendants(ns + (metodo + "Result")).First().Value;
            }
            catch (WebException e) when (e.Response != null)
            {
                //Una falla SOAP llega con el estado 500
                XElement falla = XDocument.Load(e.Response.GetResponseStream()).Descendants(soap + "Fault").FirstOrDefault();
                // A 500 body that is XML but has no Fault rethrows the original WebException. A
                // body that is not XML makes Load throw XmlException instead.
                if (falla == null)
                    throw;
                throw new InvalidOperationException((string)falla.Element("faultstring"));
            }
        }

        //Los textos van tal cual; los pedidos y facturas, serializados como en la referencia web
        static XElement Elemento(string nombre, object valor)
        {
            // A null value gives an empty element <nombre/>.
            if (valor == null || valor is string)
                return new XElement(XName.Get(nombre, Espacio), valor);
            XDocument documento = new XDocument();
            using (var escritor = documento.CreateWriter())
                new XmlSerializer(valor.GetType(), new XmlRootAttribute(nombre) { Namespace = Espacio }).Serialize(escritor, valor);
            return documento.Root;
        }
    }

    /// <summary>
    /// The property names are the element names on the wire, so renaming one changes the message
    /// the service receives.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Pedidos
    {
        public int IdEmpresa { get; set; }
        public int IdEquipo { get; set; }
        public int NroFactura { get; set; }
        public int IdCliente { get; set; }
        public decimal Subtotal { get; set; }
        public decimal PrecioTotal { get; set; }
        public int IdFormaPago { get; set; }
        public bool FE { get; set; }
        public string Usuario { get; set; }
        public string Observacion { get; set; }
        /// <summary>
        /// This is serialized as &lt;aDetallePedido&gt; holding one &lt;DetallePedidos&gt; per
        /// line.
        /// </summary>
        public DetallePedidos[] aDetallePedido { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DetallePedidos
    {
        public int iArticulo { get; set; }
        public decimal Cantidad { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal Importe { get; set; }
        public int TipodePrecio { get; set; }
        public decimal PrecioUnitarioSinDescuento { get; set; }
        public decimal PorcentajeDescuento { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class FE
    {
        public int IdEmpresa { get; set; }
        public int IdEquipo { get; set; }
        public decimal Subtotal { get; set; }
        public decimal PrecioTotal { get; set; }
        public int IdFormaPago { get; set; }
        public string Usuario { get; set; }
        public DetalleFE[] aDetalleFE { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DetalleFE
    {
        public int iArticulo { get; set; }
        public decimal Cantidad { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal Importe { get; set; }
        public int TipodePrecio { get; set; }
    }
}
