// Stand-in for the registration and validation web services: one HttpListener that answers
// getUsers, registerUser and verifyFPManager by the element in the request's body (not by
// SOAPAction). Members come from usuarios.txt, one a line:
// member_id;codigo;nombre;apellidos;usertype;id_dealer;id_centro. Registered samples stay in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
    public static class Servidor
    {
        // member_id -> las dos huellas registradas
        private static readonly Dictionary<string, string[]> registradas = new Dictionary<string, string[]>();

        public static void Main(string[] args)
        {
            Iniciar(args.Length > 0 ? args[0] : "http://127.0.0.1:8731/",
                args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usuarios.txt"));
            Console.WriteLine("Servidor escuchando");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Iniciar(string prefijo, string fichero)
        {
            string[][] usuarios = File.ReadAllLines(fichero, Encoding.UTF8)
                .Where(l => l.Trim() != "").Select(l => l.Split(';')).ToArray();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefijo);
            listener.Start();
            Thread hilo = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    string cuerpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string respuesta = "";
                    try { respuesta = Responder(cuerpo, usuarios); }
                    catch (XmlException) { ctx.Response.StatusCode = 400; }
                    byte[] salida = Encoding.UTF8.GetBytes(respuesta);
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(salida, 0, salida.Length);
                    ctx.Response.Close();
                }
            });
            hilo.IsBackground = true;
            hilo.Start();
            return listener;
        }

        private static string Responder(string cuerpo, string[][] usuarios)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(cuerpo);
            string respuesta;
            lock (registradas)
            {
                if (Elemento(doc, "getUsers") != null)
                {
                    respuesta = string.Concat(usuarios.Select(u => "<user>" +
                        Campo("member_id", u[0]) + Campo("codigo", u[1]) + Campo("nombre", u[2]) +
                        Campo("apellidos", u[3]) + Campo("usertype", u[4]) + Campo("id_dealer", u[5]) +
                        Campo("id_centro", u[6]) + Campo("fingerprint", registradas.ContainsKey(u[0]) ? "true" : "false") +
                        "</user>"));
                }
                else if (Elemento(doc, "registerUser") != null)
                {
                    string id = Texto(doc, "USER_ID"), huella1 = Texto(doc, "FINGERPRINT"), huella2 = Texto(doc, "FINGERPRINT2");
                    bool valido = usuarios.Any(u => u[0] == id) && huella1 != "" && huella2 != "";
                    if (valido)
                        registradas[id] = new[] { huella1, huella2 };
                    respuesta = Campo("RETURN_CODE", valido ? "0" : "1");
                }
                else if (Elemento(doc, "verifyFPManager") != null)
                {
                    string huella = Texto(doc, "fingerprint");
                    string id = registradas.Where(r => huella != "" && r.Value.Contains(huella)).Select(r => r.Key).FirstOrDefault();
                    respuesta = Campo("student_id", id ?? "-1") +
                        (id == null ? "" : Campo("student_code", usuarios.First(u => u[0] == id)[1]));
                }
                else
                {
                    respuesta = Campo("RETURN_CODE", "99");
                }
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<SOAP-ENV:Body><response>" + respuesta + "</response></SOAP-ENV:Body></SOAP-ENV:Envelope>";
        }

        private static XmlNode Elemento(XmlDocument doc, string nombre)
        {
            return doc.GetElementsByTagName(nombre, "*").Item(0);
        }

        private static string Texto(XmlDocument doc, string nombre)
        {
            XmlNode nodo = Elemento(doc, nombre);
            return nodo == null ? "" : nodo.InnerText;
        }

        private static string Campo(string nombre, string valor)
        {
            return "<" + nombre + ">" + SecurityElement.Escape(valor) + "</" + nombre + ">";
        }
    }
}
