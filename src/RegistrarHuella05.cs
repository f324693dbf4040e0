/*
 * Registers a member's two fingerprint strings with a remote SOAP service and then checks each one
 * against a validation service, showing the outcome of every step on this form. Loading the form
 * posts DoWorkMethod, which starts a worker thread running registrarHuella; that thread builds the
 * registration envelope, sends it through performSOAPOperation, reads RETURN_CODE with getElement
 * and, only on "0", calls validateFingerprints for the two verification requests. Every label
 * change goes through actualizarPantalla, so the worker never touches controls directly. The
 * Stopwatch and the text of res02 are shared between the worker methods and performSOAPOperation,
 * and processCompletedOk becomes true only when both fingerprints validate.
 */
using NITGEN.SDK.NBioBSP;
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace TalsaNix
{
    public partial class RegistrarHuella05 : Form
    {
        private CultureInfo _culture;
        private ResourceManager _rm;
        private Principal _principal;
        private int _member_id;
        /// <summary>
        /// Both fingerprint strings are concatenated as-is into the XML request bodies, so they
        /// must not contain XML markup characters.
        /// </summary>
        private string _fingerprint1;
        private string _fingerprint2;
        public delegate void DoWorkDelegate();
        /// <summary>
        /// Shared by registrarHuella, validateFingerprints and performSOAPOperation; each request
        /// resets and restarts it, and performSOAPOperation may stop it before the caller logs
        /// Elapsed.
        /// </summary>
        private Stopwatch stopW = new Stopwatch();
        private Log log = new Log();
        /// <summary>
        /// Set only at the end of validateFingerprints when both verification requests return a
        /// student id.
        /// </summary>
        private bool processCompletedOk = false;

        /// <summary>
        /// Designer texts are replaced with localized strings from the given ResourceManager, and
        /// each result label gets a bold copy of its current font.
        /// </summary>
        public RegistrarHuella05(CultureInfo culture, ResourceManager rm, Principal principal, int member_id, string fingerprint1, string fingerprint2)
        {
            InitializeComponent();
            _culture = culture;
            _rm = rm;
            _principal = principal;
            _member_id = member_id;
            _fingerprint1 = fingerprint1;
            _fingerprint2 = fingerprint2;

            this.closeButton.Text = rm.GetString("closeButtonTxt", culture); 
            this.label1.Text = rm.GetString("registrationTitleTxt", culture);
            this.lbl01.Text = rm.GetString("txtConnectServer", culture);
            this.lbl02.Text = rm.GetString("txtRegister", culture);
            this.lbl03.Text = rm.GetString("txtValidateFirst", culture);
            this.label2.Text = rm.GetString("txtValidateSecond", culture);

            this.res01.Font = new Font(this.res01.Font, FontStyle.Bold);
            this.res02.Font = new Font(this.res02.Font, FontStyle.Bold);
            this.res03.Font = new Font(this.res03.Font, FontStyle.Bold);
            this.res04.Font = new Font(this.res04.Font, FontStyle.Bold);
        }

        private void RegistrarHuella05_Load(object sender, EventArgs e)
        {
            // BeginInvoke posts DoWorkMethod to the UI message queue, so it runs after the Load
            // handler has returned rather than inside it.
            this.BeginInvoke(new DoWorkDelegate(DoWorkMethod));
        }

        public void DoWorkMethod()
        {
            // The thread is a foreground thread by default, so the process stays alive until its
            // requests finish or time out, even after the form is closed.
            Thread nt = new Thread(new ThreadStart(registrarHuella));
            nt.Start();
        }

        public void registrarHuella()
        {
            log.Write("Nuevo hilo abierto para proceso de registro");
            bool registrarCorrecto = false;
            try
            {
                stopW.Reset();
                stopW.Start();
                // actualizarPantalla uses the synchronous Invoke, so these labels are set before
                // the request below is built and sent.
                actualizarPantalla(delegate
                {
                    this.res01.Text = _rm.GetString("txtConnecting", _culture);
                    this.resultadoCaptura.Text = _rm.GetString("txtServerConnecting",_culture);
                    this.resultadoCaptura.ForeColor = System.Drawing.Color.Black;
                });

                string endPoint = ConfigurationManager.AppSettings["urlRegistro"];
                string xsltWS = "checkWS.xsl"; 
                
                // "checkWS.xsl" contains no "Result", so buildSOAPMessage takes its
                // byte-conversion branch rather than returning an empty string.
                string message = buildSOAPMessage(createRegisterFingerprint(), xsltWS); 

                log.Write("Request de registro de huella enviado");
                // On any connection or HTTP failure performSOAPOperation returns "", having
                // already marked res01 and the status label as errors.
                string responseWS = performSOAPOperation(message, "getUsers", endPoint); 
                stopW.Stop();
                log.Write("Tiempo de respuesta: " + stopW.Elapsed.ToString());
                log.Write("Response del servidor: " + responseWS);
                // For an empty response LoadXml fails and getElement returns "", so resCode is not
                // "0" and the error branch runs; a response lacking RETURN_CODE yields "false"
                // with the same result.
                string resCode = getElement(responseWS, "RETURN_CODE");

                if (resCode == "0")
                {
                    actualizarPantalla(delegate
                    {
                        this.res02.Text = _rm.GetString("txtOK", _culture);
                        this.res02.ForeColor = System.Drawing.Color.Green;
                    });
                    // res02 must already read txtOK here, because performSOAPOperation checks that
                    // text to avoid overwriting res02 with the in-progress message during the
                    // validation requests.
                    validateFingerprints();
                    registrarCorrecto = true;
                    
                }
                else
                {
                    actualizarPantalla(delegate
                    {
                        this.res02.Text = _rm.GetString("txtError", _culture);
                        this.res02.ForeColor = System.Drawing.Color.Red;
                    });
                }
            } 
            catch(Exception e)
            {
                log.Write("Error en el proceso de registro: " + e.Message);
                actualizarPantalla(delegate
                {
                    this.resultadoCaptura.Text = _rm.GetString("txtErrorProcess", _culture);
                    this.resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                });
            }
        }

        /// <summary>
        /// Actualiza los controles desde el hilo de la pantalla. Si la pantalla ya se ha cerrado no queda nada que mostrar
        /// </summary>
        private void actualizarPantalla(DoWorkDelegate cambios)
        {
            try
            {
                // Invoke blocks this worker until the delegate runs on the UI thread;
                // ObjectDisposedException derives from InvalidOperationException, so calls made
                // after the form has been disposed are caught here as well.
                this.Invoke(cambios);
            }
            catch (InvalidOperationException)
            {
            }
        }

        public string createRequestWSValidation(string fingerprint)
        {
            // Only the first fingerprint element is filled; the second is sent empty, so each call
            // verifies a single fingerprint.
            string message = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><verifyFPManager xmlns=\"http://tempuri.org/\"><serialnumber>jaltalor_fpmanagement</serialnumber><esbinario>0</esbinario><usertype>student</usertype><fingerprint>"+fingerprint+"</fingerprint><fingerprint2></fingerprint2><entorno>pro</entorno></verifyFPManager></soap:Body></soap:Envelope>";
            return message;
        }
        /// <summary>
        /// Sends the two verification requests one after the other on the calling worker thread and
        /// counts in res how many came back with a student id.
        /// </summary>
        public void validateFingerprints()
        {
            log.Write("Comenzando proceso de auto validación de huellas");
            string endPoint = ConfigurationManager.AppSettings["urlValidacion"];
            string message, member_code, responseWS;
            int res = 0;

            actualizarPantalla(delegate
            {
                this.res03.Text = _rm.GetString("txtValidating", _culture);
                this.resultadoCaptura.Text = _rm.GetString("txtValdatengPrints", _culture);
                this.resultadoCaptura.ForeColor = System.Drawing.Color.Black;
            });
            message = createRequestWSValidation(_fingerprint1);

            log.Write("Request huella 1 enviado");
            stopW.Reset();
            stopW.Start();
            responseWS = performSOAPOperation(message, "verifyFPManager", endPoint);
            stopW.Stop();
            log.Write("Tiempo de respuesta: " + stopW.Elapsed.ToString());
            log.Write("Respuesta del servidor: " + responseWS);
            string idValidado = getElement(responseWS, "student_id");

            // "-1" comes from the service, "" means the response was not parseable XML (for
            // example an empty response after a connection error), and "false" means getElement
            // found no student_id element.
            if (idValidado == "-1" || idValidado == "" || idValidado == "false")
            {
                log.Write("Huella no validada!");
                actualizarPantalla(delegate
                {
                    this.res03.Text = _rm.GetString("txtNotFound", _culture);
                });
            }
            else
            {
                log.Write("Huella validada!");
                // member_code is captured by the delegate, which runs before the variable is
                // reassigned because Invoke is synchronous.
                member_code = getElement(responseWS, "student_code");
                actualizarPantalla(delegate
                {
                    this.res03.Text = _rm.GetString("txtOK", _culture) + " [" + member_code + "]";
                    this.res03.ForeColor = System.Drawing.Color.Green;
                });
                res += 1;
            }

            actualizarPantalla(delegate
            {
                this.res04.Text = _rm.GetString("txtValidating", _culture);
            });
            message = createRequestWSValidation(_fingerprint2);

            log.Write("Request huella 2 enviado");
            stopW.Reset();
            stopW.Start();
            responseWS = performSOAPOperation(message, "verifyFPManager", endPoint);
            stopW.Stop();
            log.Write("Tiempo de respuesta: " + stopW.Elapsed.ToString());
            log.Write("Respuesta del servidor: " + responseWS);
            idValidado = getElement(responseWS, "student_id");

            if (idValidado == "-1" || idValidado == "" || idValidado == "false")
            {
                log.Write("Huella no validada!");
                actualizarPantalla(delegate
                {
                    this.res04.Text = _rm.GetString("txtNotFound", _culture);
                });
            }
            else
            {
                log.Write("Huella validada!");
                member_code = getElement(responseWS, "student_code");
                actualizarPantalla(delegate
                {
                    this.res04.Text = _rm.GetString("txtOK", _culture) + " [" + member_code + "]";
                    this.res04.ForeColor = System.Drawing.Color.Green;
                });
                res += 1;
            }

            // Only two successful verifications count as success; one match and one miss gives res
            // = 1 and shows the error message.
            if (res == 2)
            {
                processCompletedOk = true;
                log.Write("Huellas registradas correctamente");
                actualizarPantalla(delegate
                {
                    this.resultadoCaptura.Text = _rm.GetString("txtRegisteredOK", _culture);
                    this.resultadoCaptura.ForeColor = System.Drawing.Color.Green;
                });
            }
            else
            {
                log.Write("Se ha producido un error en el proceso. Por favor vuelve a intentarlo");
                actualizarPantalla(delegate
                {
                    this.resultadoCaptura.Text = _rm.GetString("txtErrorProcess", _culture);
                    this.resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                });
            }
        }
        /// <summary>
        /// Returns the inner text of the first element with the given tag name anywhere in the
        /// document, "false" when no such element exists, and "" when the message cannot be parsed,
        /// so a field whose text is literally "false" reads the same as a missing one.
        /// </summary>
        public static string getElement(string message, string campo)
        {
            string cod = "";
            try
            {
                XmlDocument xtrDoc = new XmlDocument();
                xtrDoc.LoadXml(message);
                XmlNodeList resultados = xtrDoc.GetElementsByTagName(campo);

                if (resultados.Count > 0)
                {
                    cod = resultados.Item(0).InnerText;
                }
                else
                {
                    cod = "false";
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return cod;
        }
        /// <summary>
        /// Método de comunicación
        /// </summary>
        /// <param name="message"></param>
        /// <param name="serviceName"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private string performSOAPOperation(string message, string serviceName, string endPoint)
        {
            // The request runs in two guarded phases: sending and getting the response, then
            // checking status and reading the body; a failure in the first leaves res null so the
            // second phase reports the error and "" is returned.
            HttpWebResponse res = null;
            string respuesta = "";

            try
            {
                HttpWebRequest xRequest = (HttpWebRequest)WebRequest.Create(endPoint);

                xRequest.Proxy = null;
                // The SOAPAction header is formed by appending serviceName, for example
                // "verifyFPManager", to the service namespace.
                xRequest.Headers.Add("SOAPAction", "http://tempuri.org/" + serviceName);
                xRequest.ContentType = "text/xml;charset=\"utf-8\"";
                xRequest.Accept = "text/xml";
                xRequest.Method = "POST";
                // Timeout is in milliseconds, so GetRequestStream and GetResponse each give up
                // after 30 seconds.
                xRequest.Timeout = 30000;

                xRequest.Proxy = null;

                using (Stream stm = xRequest.GetRequestStream())
                {
                    using (StreamWriter stmw = new StreamWriter(stm))
                    {
                        stmw.Write(message);
                    }
                }
                // GetResponse throws WebException for error status codes, so those cases also
                // leave res null; the status check below additionally treats any success code
                // other than 200 as an error.
                res = (HttpWebResponse)xRequest.GetResponse();
            }
            catch (Exception e)
            {
                log.Write("Error de conexión con el servidor: " + e.Message);
                actualizarPantalla(delegate
                {
                    this.resultadoCaptura.Text = _rm.GetString("txtConnectionError", _culture);
                });
            }

            try
            {
                if (res == null || res.StatusCode != HttpStatusCode.OK)
                {
                    actualizarPantalla(delegate
                    {
                        this.res01.Text = _rm.GetString("txtError", _culture);
                        this.res01.ForeColor = System.Drawing.Color.Red;
                        this.resultadoCaptura.Text = _rm.GetString("txtConnectionError", _culture);
                        this.resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                    });
                }
                else
                {
                    // Stopping here excludes reading the response body from the time the caller
                    // logs; stopping an already stopped Stopwatch has no effect.
                    stopW.Stop();

                    actualizarPantalla(delegate
                    {
                        this.res01.Text = _rm.GetString("txtOK", _culture);
                        this.res01.ForeColor = System.Drawing.Color.Green;

                        // During the registration request res02 is not yet txtOK and shows the
                        // in-progress text; during the later validation requests it already reads
                        // txtOK and is left unchanged.
                        if (this.res02.Text != _rm.GetString("txtOK", _culture))
                        {
                            this.res02.Text = _rm.GetString("txtDoingRegistration", _culture);
                            this.resultadoCaptura.Text = _rm.GetString("txtRegistrationPrints", _culture);
                            this.resultadoCaptura.ForeColor = System.Drawing.Color.Black;
                        }
                    });
                }

                if (res != null)
                {
                    // The body is read whenever a response exists, including a non-200 one, so the
                    // caller still receives its text.
                    Stream returnValue = res.GetResponseStream();
                    using (StreamReader stmr = new StreamReader(returnValue))
                    {
                        respuesta = stmr.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                log.Write("Error de conexión con el servidor: " + e.Message);
                actualizarPantalla(delegate
                {
                    this.resultadoCaptura.Text = _rm.GetString("txtConnectionError", _culture);
                });
            }

            return respuesta;
        }

        /// <summary>
        /// Create the SOAP message so we can perform the POST with it
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string buildSOAPMessage(string message, string xsltPath, string encoding = "utf-8")
        {
            // errorResponse is never changed, so the "Result" branch always returns an empty
            // string.
            string errorResponse = string.Empty;
            string SOAPMessage = string.Empty;

            try
            {
                if (!xsltPath.Contains("Result"))
                {
                    // The message is encoded as UTF-16, converted to UTF-8 bytes, and each byte is
                    // widened into one char holding that byte value; on a little-endian machine
                    // "ñ" becomes two UTF-8 bytes and so two chars.
                    Byte[] btencode = System.Text.Encoding.Unicode.GetBytes(message);
                    Byte[] btconvert = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, btencode);
                    for (int i = 0; i < btconvert.Length; i++)
                    {
                        Byte[] btconver = { btconvert[i], 00 };
                        SOAPMessage += BitConverter.ToChar(btconver, 0);
                    }
                    // The replacement is case-sensitive, so a declaration such as encoding="UTF-8"
                    // from createRegisterFingerprint is left unchanged.
                    SOAPMessage = SOAPMessage.Replace("utf-16", encoding);
                }
                else
                {
                    SOAPMessage = errorResponse;
                }
            }
            catch (Exception e)
            {
                // On an exception the method returns whatever SOAPMessage held when the error
                // occurred.
                Console.WriteLine("ERROR: " + e.Message);
            }

            return SOAPMessage;
        }

        public string createRegisterFingerprint()
        {
            // The member id and both fingerprints are concatenated directly into the registerUser
            // body; the int is written in plain decimal digits.
            string message = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns1=\"urn:fenbetoWSDL\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><SOAP-ENV:Body><ns1:registerUser><registerUser xsi:type=\"ns1:registerUser\"><USER_ID xsi:type=\"xsd:int\">" + this._member_id + "</USER_ID><FINGERPRINT xsi:type=\"xsd:string\">"+_fingerprint1+"</FINGERPRINT><FINGERPRINT2 xsi:type=\"xsd:string\">"+_fingerprint2+"</FINGERPRINT2></registerUser></ns1:registerUser></SOAP-ENV:Body></SOAP-ENV:Envelope>";
            return message;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void resultadoCaptura_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            log.Write("Action: el usuario ha pulsado en el botón cerrar");
            // Disposing closes the form while the worker thread may still be running; its later
            // screen updates are then absorbed by actualizarPantalla.
            Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if(processCompletedOk == false)
            {
                log.Write("Action: el usuario ha pulsado en el botón validar");
                Control parent = this.Parent;
                ValidarHuella huella = new ValidarHuella(_culture, _rm, _principal);
                huella.TopLevel = false;
                parent.Controls.Add(huella);
                huella.FormBorderStyle = FormBorderStyle.None;
                huella.Dock = DockStyle.Fill;
                huella.Show();
                this._principal.setPantallaValidacion(huella);
                this.Hide();
            }
            else
            {
                log.Write("Action: el usuario ha pulsado el botón cancelar");
                this._principal.checkUsuarioSeleccionadoLista();
                Dispose();
            }
        }
    }
}
