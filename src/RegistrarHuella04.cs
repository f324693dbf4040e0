/*
 * A step of a fingerprint enrolment wizard that asks for one more capture and checks it against
 * the second enrolled template before the user may finish. The constructor loads only
 * `segundaHuella` into an NBioBSP NSearch database under ID 2, so every later identify compares
 * against that template alone. Each capture click opens the device, captures into `pictureBox1`,
 * reads the quality that `MyCaptureCallback` stored, and identifies the capture against the search
 * database. A match clears the database and enables Finish, which builds screen 5 in the same
 * parent and passes both text templates on. The static SOAP helpers build, send and parse a
 * registration request, and `registrarHuella` chains them.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Resources;
using NITGEN.SDK.NBioBSP;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace TalsaNix
{
    /// <summary>
    /// Clase que gestiona la cuarta pantalla del asistente de registro
    /// Verifica una nueva captura contra la segunda huella registrada
    /// </summary>
    public class RegistrarHuella04 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Core NBioBSP handle; `m_Export` and `m_NSearch` are built on it in the constructor, so
        /// it must exist first.
        /// </summary>
        private NITGEN.SDK.NBioBSP.NBioAPI m_NBioAPI;
        private NITGEN.SDK.NBioBSP.NBioAPI.Export m_Export;
        /// <summary>
        /// Search engine that holds only the second template once the constructor has run, and is
        /// emptied again after a successful match.
        /// </summary>
        private NITGEN.SDK.NBioBSP.NBioAPI.NSearch m_NSearch;
        /// <summary>
        /// Filled by `AddFIR` in the constructor; the capture handler declares its own local
        /// `fpInfo` of a different type, which hides this field there.
        /// </summary>
        private NITGEN.SDK.NBioBSP.NBioAPI.NSearch.FP_INFO[] fpInfo = null;
        /// <summary>
        /// Capture window settings, rebuilt on every capture click with an invisible style and the
        /// `pictureBox1` handle as the drawing target.
        /// </summary>
        private NITGEN.SDK.NBioBSP.NBioAPI.Type.WINDOW_OPTION m_WinOption;
        /// <summary>
        /// Written by `MyCaptureCallback` during `Capture` and read right after it; the field is
        /// not reset between clicks.
        /// </summary>
        private uint calidadCaptura = 0;
        private uint resHuella01 = 0; // Resultado de la captura de la primera huella [1,2, o 3]
        private uint resHuella = 0; // Resultado de la captura de la segunda huella [1,2, o 3]
        /// <summary>
        /// Times one capture click, from `Reset` and `Start` at the top of the handler to the
        /// logged elapsed time at its end.
        /// </summary>
        private Stopwatch stopW = new Stopwatch();

        /// <summary>
        /// Text-encoded templates from the earlier wizard steps; `TextFIR` of both is sent to
        /// screen 5 and placed in the SOAP envelope.
        /// </summary>
        NITGEN.SDK.NBioBSP.NBioAPI.Type.FIR_TEXTENCODE primeraHuella;
        NITGEN.SDK.NBioBSP.NBioAPI.Type.FIR_TEXTENCODE segundaHuella;

        private System.Globalization.CultureInfo _culture;
        private System.Resources.ResourceManager _rm;
        private int _member_id;
        /// <summary>
        /// Host wizard object, used to register screen 5 and to refresh the user list on cancel.
        /// </summary>
        private Principal _principal;

        // Controles de la página
        private System.Windows.Forms.Label resultadoCaptura;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Button btSiguiente;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label1;
        private Log log = new Log();
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button capturarButton;
        private System.Windows.Forms.PictureBox picEjemplo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor de la clase de la pantalla 04
        /// </summary>
        /// <param name="culture"></param>
        public RegistrarHuella04(CultureInfo culture, ResourceManager rm,
            NITGEN.SDK.NBioBSP.NBioAPI.Type.FIR_TEXTENCODE huella01, NITGEN.SDK.NBioBSP.NBioAPI.Type.FIR_TEXTENCODE huella02, uint res01,
            int memberID, Principal principal)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Culture and resource manager are kept so that every later status message is looked
            // up in the same language.
            _culture = culture;
            _rm = rm;

            // `ResourceManager.GetString` returns null for a missing key, which would leave the
            // label empty.
            label1.Text = rm.GetString("registrationTitleTxt", culture);
            label2.Text = rm.GetString("explainTxt4_01", culture);
            capturarButton.Text = rm.GetString("captureButtonTxt", culture);
            btCancelar.Text = rm.GetString("cancelButtonTxt", culture);
            btSiguiente.Text = rm.GetString("nextButtonTxt", culture);

            // instanciamos los objetos para tartar la captura de huellas
            m_NBioAPI = new NITGEN.SDK.NBioBSP.NBioAPI();
            // `Export` and `NSearch` wrap the same `m_NBioAPI` instance, so they share its device
            // and session state.
            m_Export = new NITGEN.SDK.NBioBSP.NBioAPI.Export(m_NBioAPI);
            m_NSearch = new NITGEN.SDK.NBioBSP.NBioAPI.NSearch(m_NBioAPI);
            m_WinOption = new NITGEN.SDK.NBioBSP.NBioAPI.Type.WINDOW_OPTION();

            // Only `segundaHuella` is added to the search database below; `primeraHuella` is
            // stored here to be passed on to screen 5 and into the SOAP message.
            primeraHuella = huella01;
            segundaHuella = huella02;
            resHuella01 = res01;
            _member_id = memberID;
            _principal = principal;

            // Centramos el mensaje de la captura
            resultadoCaptura.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // Iniciamos el motor de huellas
            m_NSearch.InitEngine();

            // Realizamos una limpieza de la bbdd
            m_NSearch.ClearDB();

            // Añadimos la huella en la bbdd de búsqueda
            uint res = m_NSearch.AddFIR(segundaHuella, 2,
                out fpInfo);

            // If AddFIR fails, the search database stays empty and every identify would fail, so
            // the user sees the initialization error and capturing stays disabled.
            if (res != NBioAPI.Error.NONE)
            {
                resultadoCaptura.Text = _rm.GetString("initializationError", _culture);
                resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                capturarButton.Enabled = false;
            }
        }
        /// <summary>
        /// Función que finaliza el proceso de regitro y muestra la quinta pantalla de confirmación
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSiguiente_Click(System.Object sender, System.EventArgs e)
        {
            // Reached only after a successful match, because the designer creates this button
            // disabled and only the success branch of the capture handler enables it.
            log.Write("Action: el usuario ha pulsado en el botón finalizar");
            // Obtenemos el control para mostrar el formulario
            System.Windows.Forms.Control control = this.Parent;

            // Creamos una instancia para la pantalla 5
            RegistrarHuella05 frmRH05 = new RegistrarHuella05(_culture, _rm, _principal,
                _member_id, primeraHuella.TextFIR, segundaHuella.TextFIR);

            // Mostramos el formulario en el mismo control del mensaje de bienvenida inicial
            frmRH05.TopLevel = false;
            // Screen 5 is added to this form's parent as a borderless child filling it, so it
            // replaces this screen in place rather than opening a new window.
            control.Controls.Add(frmRH05);
            frmRH05.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            frmRH05.Dock = System.Windows.Forms.DockStyle.Fill;
            frmRH05.Show();

            // Screen 5 is handed to `_principal` before this form hides; this form is hidden, not
            // disposed.
            _principal.setPantallaRegistro05(frmRH05);

            //Ocultamos el formulario actual
            this.Hide();
        }

        /// <summary>
        /// Re-encodes a SOAP message as UTF-8 bytes held one per char; if anything throws, the
        /// error is written to the console and an empty string is returned.
        /// </summary>
        public static string buildSOAPMessage(string message, string xsltPath, string encoding = "utf-8")
        {
            string converted = string.Empty;
            string result = string.Empty;

            try
            {
                // Only a path with no "Result" in it is converted; `registrarHuella` passes
                // "checkWS.xsl", so it takes this branch, while a path such as "checkResult.xsl"
                // yields the empty `converted` string.
                if (!xsltPath.Contains("Result"))
                {
                    // The .NET string is taken as UTF-16 bytes and converted to UTF-8, so a
                    // character such as "é" becomes the two bytes C3 A9.
                    byte[] buffer = System.Text.Encoding.Unicode.GetBytes(message);
                    byte[] bytes = System.Text.Encoding.Convert(
                                               System.Text.Encoding.Unicode,
                                               System.Text.Encoding.UTF8, buffer);

                    // Each UTF-8 byte is paired with a zero byte and read as one char, so on a
                    // little-endian machine C3 A9 become the chars U+00C3 and U+00A9 and ASCII
                    // text comes through unchanged.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        byte[] pal = new byte[] { bytes[i], 0 };
                        result += System.BitConverter.ToChar(pal, 0);
                    }
                    // Only literal "utf-16" text is replaced; the envelope from
                    // `createRegisterFingerprint` already declares UTF-8 in its XML header.
                    result = result.Replace("utf-16", encoding);

                }
                else
                {
                    result = converted;
                }
            }
            catch (Exception error)
            {
                Console.WriteLine("ERROR: " + error.Message);
            }

            return result;
        }
        /// <summary>
        /// Función que genera la cabecera del mensaje SOAP con los parámetros preparados para el registro de huella
        /// </summary>
        /// <returns></returns>
        public string createRegisterFingerprint()
        {
            // Both text FIRs and the member ID are joined into the XML as they are, with no
            // escaping, so the envelope is well-formed only while the `TextFIR` strings contain no
            // XML markup characters.
            string Msg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope " +
                "xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:ns1=\"urn:fenbetoWSDL\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" " +
                "SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:registerUser>" +
                    "<registerUser xsi:type=\"ns1:registerUser\">" +
                        "<USER_ID xsi:type=\"xsd:int\">" + _member_id.ToString() + "</USER_ID>" +
                        "<FINGERPRINT xsi:type=\"xsd:string\">" + primeraHuella.TextFIR + "</FINGERPRINT>" +
                        "<FINGERPRINT2 xsi:type=\"xsd:string\">" + segundaHuella.TextFIR + "</FINGERPRINT2>" +
                    "</registerUser>" +
                "</ns1:registerUser>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return Msg;
        }

        /// <summary>
        /// Lanza la llamada SOAP al servidor web de E-Driver
        /// </summary>
        /// <param name="message"></param>
        /// <param name="serviceName"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        internal static string performSOAPOperation(string message, string serviceName, string endPoint)
        {
            // Posts `message` to `endPoint` with the SOAPAction header set to the tempuri
            // namespace plus `serviceName`, and returns the whole response body as a string;
            // network and HTTP errors are not caught here.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPoint);
            request.Proxy = null; // Por alguna razón me tengo que quitar el proxy
            request.Headers.Add("SOAPAction", "http://tempuri.org/" + serviceName);
            request.ContentType = "text/xml;charset=\"utf-8\"";
            request.Accept = "text/xml";
            request.Method = "POST";
            request.Proxy = null;

            // Guardamos el mensaje
            using (System.IO.Stream stm = request.GetRequestStream())
            {
                // Disposing the writer flushes the message and closes the request stream, which
                // must happen before `GetResponse` is called.
                using (StreamWriter stmw = new StreamWriter(stm))
                {
                    stmw.Write(message);
                }
            }

            // Recogemos la respuesta
            WebResponse response = request.GetResponse();
            // Any HTTP error status makes `GetResponse` throw before this line, so only successful
            // responses are read.
            Stream receiveStream = response.GetResponseStream();

            // Handles the response.
            using (System.IO.StreamReader sr = new StreamReader(receiveStream))
            {
                string strResponse = sr.ReadToEnd();
                return strResponse;
            }
        }

        /// <summary>
        /// Función que registra la huella en el servidor de E-Driver
        /// </summary>
        /// <returns></returns>
        public bool registrarHuella()
        {
            // Returns true only when the reply parses and its first RETURN_CODE element is exactly
            // "0"; a missing element gives "false", a parse failure gives "", and any exception is
            // logged and leaves the result false.
            bool registrada = false;

            try
            {
                // Establecemos los parámetros de la llamada
                string endpoint = ConfigurationManager.AppSettings["urlRegistro"];
                // The endpoint comes from the `urlRegistro` app setting, and the request goes out
                // with "getUsers" as the service name in the SOAPAction header.
                string xsltPath = @"checkWS.xsl";

                // Generamos la cabecera en SOAP con los datos correctos
                string env = buildSOAPMessage(createRegisterFingerprint(), xsltPath);

                // Procedemos a realizar la llamada
                string result = performSOAPOperation(env, "getUsers", endpoint);

                // Obtenemos el código de resultado
                String sResult = getElement(result, "RETURN_CODE");

                // Comprobamos el resultado
                if (sResult == "0")
                {
                    // Todo OK, huella registrada
                    registrada = true;
                }

            }
            catch (Exception ex)
            {
                log.Write("Error al registrar la huella: " + ex.Message);
            }

            return registrada;
        }

        /// <summary>
        /// Función que devuelve un código en concreto de una respuesta del servidor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="campo"></param>
        /// <returns></returns>
        public static string getElement(string message, string campo)
        {
            // Returns the text of the first element named `campo`, "false" when none exists, or ""
            // when the message is not valid XML.
            string dato = "";
            try
            {
                // Inicializamos el DOM 
                XmlDocument domDoc = new XmlDocument();
                // With no resolver, `LoadXml` does not fetch external DTDs or entities named in
                // the server reply.
                domDoc.XmlResolver = null;

                // Cargamos la plantilla
                domDoc.LoadXml(message);

                // Matching is by qualified tag name; a prefixed element such as `ns1:RETURN_CODE`
                // would not match "RETURN_CODE".
                XmlNodeList nl = domDoc.GetElementsByTagName(campo);

                if (nl.Count > 0)
                {
                    dato = nl.Item(0).InnerText;
                }
                else
                {
                    dato = "false";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            return dato;
        }

        /// <summary>
        /// Función callback que recogerá el resultado de la calidad de la captura de la huella
        /// </summary>
        public uint MyCaptureCallback(ref NITGEN.SDK.NBioBSP.NBioAPI.Type.WINDOW_CALLBACK_PARAM_0 cbParam0, IntPtr userParam)
        {
            // The extended parameter block is read from the `ParamEx` pointer, but only the
            // quality value is kept.
            NITGEN.SDK.NBioBSP.NBioAPI.Type.WINDOW_CALLBACK_PARAM_EX sExParam =
                    (NBioAPI.Type.WINDOW_CALLBACK_PARAM_EX)System.Runtime.InteropServices.Marshal.PtrToStructure(
                        cbParam0.ParamEx, typeof(NBioAPI.Type.WINDOW_CALLBACK_PARAM_EX));

            // This is the only place `calidadCaptura` is set, so the threshold check after
            // `Capture` sees the quality last reported by the SDK.
            calidadCaptura = cbParam0.Quality;

            // Returning `NONE` lets the SDK continue the capture.
            return NBioAPI.Error.NONE;
        }

        private void capturarButton_Click(object sender, EventArgs e)
        {
            log.Write("Action: el usuario ha pulsado el botón capturar");
            stopW.Reset();
            stopW.Start();
            try
            {
                // The button stays disabled during capture so the device is not opened twice;
                // every failure path enables it again, and only a match leaves it off.
                capturarButton.Enabled = false;
                // Reiniciamos la ventana
                m_WinOption.WindowStyle = NBioAPI.Type.WINDOW_STYLE.INVISIBLE;
                // With the invisible style the SDK shows no dialog of its own and draws the finger
                // image into `pictureBox1` through this handle.
                m_WinOption.FingerWnd = (uint)pictureBox1.Handle.ToInt32();

                // Cargamos la función de callback
                m_WinOption.CaptureCallBackInfo = new NBioAPI.Type.CALLBACK_INFO_0();
                // The callback is set before `Capture` so that it receives quality updates during
                // this capture.
                m_WinOption.CaptureCallBackInfo.CallBackFunction =
                    new NBioAPI.Type.WINDOW_CALLBACK_0(this.MyCaptureCallback);

                // Abrimos el dispositivo
                m_NBioAPI.OpenDevice(NBioAPI.Type.DEVICE_ID.AUTO);

                //capturamos la huella
                NITGEN.SDK.NBioBSP.NBioAPI.Type.FIR_TEXTENCODE fir;
                NITGEN.SDK.NBioBSP.NBioAPI.Type.HFIR hFirCaptured;
                uint ret = m_NBioAPI.Capture(
                                out hFirCaptured,
                                NBioAPI.Type.TIMEOUT.DEFAULT,
                                m_WinOption);

                // On a capture error the device is closed, the SDK code is shown in brackets, and
                // the handler returns before the timing log at the end.
                if (ret != NBioAPI.Error.NONE)
                {
                    log.Write("Error al realizar la captura de la huella [" + ret.ToString() + "]");
                    m_NBioAPI.CloseDevice(NBioAPI.Type.DEVICE_ID.AUTO);

                    resultadoCaptura.Text = _rm.GetString("captureFPError01", _culture) + " [" + ret.ToString() + "]";
                    resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                    capturarButton.Enabled = true;
                    return;
                }
                else
                {
                    // The device is closed as soon as the capture finishes, so only the in-memory
                    // handle is used below.
                    m_NBioAPI.CloseDevice(NBioAPI.Type.DEVICE_ID.AUTO);

                    // The text conversion result is not checked; its code is only shown in the
                    // low-quality message.
                    uint retGetTXT = m_NBioAPI.GetTextFIRFromHandle(
                                hFirCaptured,
                                out fir,
                                true);

                    // Quality below 80 is rejected, so 79 asks the user to try again and 80 goes
                    // on to identification.
                    if (calidadCaptura < 80)
                    {
                        log.Write("La captura de la huella no tiene suficiente calidad");

                        resultadoCaptura.Text = _rm.GetString("captureFPBadQuality", _culture) + " [" + retGetTXT.ToString() + "]";
                        resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                        capturarButton.Enabled = true;
                        return;
                    }

                    // Realizamos la indentificación de huella con la que tenemos en local
                    log.Write("Comenzando proceso de validación en huella local");
                    NITGEN.SDK.NBioBSP.NBioAPI.NSearch.FP_INFO fpInfo;

                    // Identification runs against the search database filled in the constructor,
                    // which holds only the second template under ID 2.
                    uint resultado = m_NSearch.IdentifyData(
                                fir,
                                NBioAPI.Type.SECURITY_LEVEL.NORMAL,
                                out fpInfo);

                    if (resultado != NBioAPI.Error.NONE)
                    {
                        // A result of 777 is shown as an invalid fingerprint, and any other
                        // non-zero code is shown as a capture error with that code.
                        if (resultado == 777)
                        {
                            log.Write("Huella no valida");
                            resultadoCaptura.Text = _rm.GetString("invalidFP", _culture);
                            resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                            capturarButton.Enabled = true;
                        }
                        else
                        {
                            log.Write("Error al validar la huella: " + resultado.ToString());
                            resultadoCaptura.Text = _rm.GetString("captureFPError01", _culture) + " [" + resultado.ToString() + "]";
                            resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                            capturarButton.Enabled = true;
                        }
                    }
                    else
                    {
                        // The matched ID is kept in `resHuella`; with only the second template
                        // loaded, a match always reports ID 2.
                        resHuella = fpInfo.ID;
                        log.Write("Huella validada correctamente");
                        resultadoCaptura.Text = _rm.GetString("validatedFP", _culture);
                        // The search database is emptied after a match, so a further identify on
                        // this form would find nothing.
                        m_NSearch.ClearDB();
                        capturarButton.Enabled = false;
                        btSiguiente.Enabled = true;
                        resultadoCaptura.ForeColor = System.Drawing.Color.Green;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any SDK call land here with the button enabled again, and the
                // flow still reaches the timing log below.
                resultadoCaptura.Text = _rm.GetString("captureError02", _culture) + " [" + ex.Message + "]";
                log.Write("Excepción en el proceso de validación de huella local: " + ex.Message);
                resultadoCaptura.ForeColor = System.Drawing.Color.Red;
                capturarButton.Enabled = true;
            }
            // Reached after the success path, the identify-failure paths and exceptions, but not
            // after the two early returns.
            stopW.Stop();
            log.Write("Tiempo de procesamiento: " + stopW.Elapsed.ToString());
        }

        /// <summary>
        /// Cancelar el registro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancelar_Click(System.Object sender, System.EventArgs e)
        {
            log.Write("Action: el usuario ha pulsado el botón cancelar");
            // The host refreshes its selected user before this form is disposed, so the wizard
            // stops at this step without calling `registrarHuella`.
            _principal.checkUsuarioSeleccionadoLista();

            this.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here; the NBioBSP objects and the stopwatch
            // are not touched.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: Finish starts disabled, the progress bar is fixed at 75, and the
        /// captured finger image is drawn into `pictureBox1` beside the sample picture
        /// `picEjemplo`.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrarHuella04));
            this.resultadoCaptura = new System.Windows.Forms.Label();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btSiguiente = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.capturarButton = new System.Windows.Forms.Button();
            this.picEjemplo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEjemplo)).BeginInit();
            this.SuspendLayout();
            // 
            // resultadoCaptura
            // 
            this.resultadoCaptura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.resultadoCaptura.ForeColor = System.Drawing.Color.Green;
            this.resultadoCaptura.Location = new System.Drawing.Point(12, 396);
            this.resultadoCaptura.Name = "resultadoCaptura";
            this.resultadoCaptura.Size = new System.Drawing.Size(636, 16);
            this.resultadoCaptura.TabIndex = 37;
            this.resultadoCaptura.Text = "                                                                                 " +
    "                       ";
            // 
            // btCancelar
            // 
            this.btCancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.btCancelar.Location = new System.Drawing.Point(18, 475);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 23);
            this.btCancelar.TabIndex = 36;
            this.btCancelar.Text = "Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            this.btCancelar.Click += new System.EventHandler(this.btCancelar_Click);
            // 
            // btSiguiente
            // 
            this.btSiguiente.Enabled = false;
            this.btSiguiente.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.btSiguiente.Location = new System.Drawing.Point(566, 475);
            this.btSiguiente.Name = "btSiguiente";
            this.btSiguiente.Size = new System.Drawing.Size(75, 23);
            this.btSiguiente.TabIndex = 34;
            this.btSiguiente.Text = "Finalizar";
            this.btSiguiente.UseVisualStyleBackColor = true;
            this.btSiguiente.Click += new System.EventHandler(this.btSiguiente_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(14, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(368, 15);
            this.label2.TabIndex = 33;
            this.label2.Text = "Ahora vamos a verificar la huella registrada en la primera muestra.";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(496, 24);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(152, 23);
            this.progressBar1.TabIndex = 32;
            this.progressBar1.Value = 75;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 28);
            this.label1.TabIndex = 31;
            this.label1.Text = "Registro de huella ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(333, 127);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(197, 200);
            this.pictureBox1.TabIndex = 35;
            this.pictureBox1.TabStop = false;
            // 
            // capturarButton
            // 
            this.capturarButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,  ((byte)(0)));
            this.capturarButton.Location = new System.Drawing.Point(396, 344);
            this.capturarButton.Name = "capturarButton";
            this.capturarButton.Size = new System.Drawing.Size(72, 27);
            this.capturarButton.TabIndex = 38;
            this.capturarButton.Text = "Capturar";
            this.capturarButton.UseVisualStyleBackColor = true;
            this.capturarButton.Click += new System.EventHandler(this.capturarButton_Click);
            // 
            // picEjemplo
            // 
            this.picEjemplo.Image = ((System.Drawing.Image)(resources.GetObject("picEjemplo.Image")));
            this.picEjemplo.Location = new System.Drawing.Point(122, 127);
            this.picEjemplo.Name = "picEjemplo";
            this.picEjemplo.Size = new System.Drawing.Size(133, 200);
            this.picEjemplo.TabIndex = 39;
            this.picEjemplo.TabStop = false;
            // 
            // RegistrarHuella04
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(660, 524);
            this.Controls.Add(this.picEjemplo);
            this.Controls.Add(this.capturarButton);
            this.Controls.Add(this.resultadoCaptura);
            this.Controls.Add(this.btCancelar);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btSiguiente);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RegistrarHuella04";
            this.Text = "RegistrarHuella04";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEjemplo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
