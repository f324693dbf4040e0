/*
 * Main window of a fingerprint enrolment tool. On load it asks a SOAP service for the users and
 * lists them, and the register button is enabled only while one of them is selected. A click
 * captures two samples from the reader and embeds a RegistrarHuella04 screen in the right-hand
 * panel. Failures go in detail to Log and reach the user as localized Textos strings in lblError.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using NITGEN.SDK.NBioBSP;

namespace TalsaNix
{
    /// <summary>
    /// Ventana principal: lista de usuarios y panel donde se muestran las pantallas del asistente de registro
    /// </summary>
    public class Principal : Form
    {
        private CultureInfo _culture = CultureInfo.CurrentUICulture;
        private ResourceManager _rm = new ResourceManager("TalsaNix.Textos", typeof(Principal).Assembly);
        private Log log = new Log();
        private RegistrarHuella05 pantallaRegistro05;
        private ValidarHuella pantallaValidacion;

        // Controles de la página
        private ListBox listaUsuarios;
        private Button btRegistrar;
        private Panel panelPantallas;
        private Label lblError;

        /// <summary>
        /// Only builds the controls; users are fetched in the Load handler, so nothing reaches the
        /// server until the form is first shown.
        /// </summary>
        public Principal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carga los usuarios del servidor de registro en la lista
        /// </summary>
        private void Principal_Load(object sender, EventArgs e)
        {
            string msg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope " +
                "xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:ns1=\"urn:fenbetoWSDL\" " +
                "SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">" +
                "<SOAP-ENV:Body><ns1:getUsers /></SOAP-ENV:Body></SOAP-ENV:Envelope>";
            try
            {
                // The endpoint is the urlRegistro appSettings entry; any exception from the call,
                // the XML parsing or the conversions below ends in the catch.
                string respuesta = RegistrarHuella04.performSOAPOperation(msg, "getUsers", ConfigurationManager.AppSettings["urlRegistro"]);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(respuesta);
                // Each user element becomes one list entry, in response order; an element lacking
                // one of the children read below makes the indexer return null and throws, so the
                // users added before it stay listed.
                foreach (XmlNode n in doc.GetElementsByTagName("user"))
                {
                    Usuarios usuario = new Usuarios();
                    usuario.crearUsuario(n["nombre"].InnerText, n["apellidos"].InnerText,
                        Convert.ToInt32(n["usertype"].InnerText), Convert.ToBoolean(n["fingerprint"].InnerText),
                        Convert.ToInt32(n["id_dealer"].InnerText), Convert.ToInt32(n["id_centro"].InnerText),
                        Convert.ToInt32(n["member_id"].InnerText), n["codigo"].InnerText);
                    listaUsuarios.Items.Add(usuario);
                }
            }
            catch (Exception ex)
            {
                log.Write("Error de conexión con el servidor: " + ex.Message);
                lblError.Text = _rm.GetString("txtConnectionError", _culture);
            }
            // Runs after success and failure alike; with nothing selected yet the button stays
            // disabled.
            checkUsuarioSeleccionadoLista();
        }

        /// <summary>
        /// Habilita el registro de huella sólo mientras hay un usuario seleccionado
        /// </summary>
        public void checkUsuarioSeleccionadoLista()
        {
            btRegistrar.Enabled = listaUsuarios.SelectedItem != null;
        }

        public void setPantallaRegistro05(RegistrarHuella05 pantalla)
        {
            pantallaRegistro05 = pantalla;
        }

        public void setPantallaValidacion(ValidarHuella pantalla)
        {
            pantallaValidacion = pantalla;
        }

        /// <summary>
        /// Returns the first non-zero SDK code; fir stays null when the capture itself fails,
        /// because the handle is converted to text only after a successful capture.
        /// </summary>
        private uint capturarMuestra(NBioAPI api, out NBioAPI.Type.FIR_TEXTENCODE fir)
        {
            NBioAPI.Type.HFIR hFir;
            fir = null;
            uint ret = api.Capture(out hFir, NBioAPI.Type.TIMEOUT.DEFAULT, null);
            return ret != NBioAPI.Error.NONE ? ret : api.GetTextFIRFromHandle(hFir, out fir, true);
        }

        /// <summary>
        /// Captura las dos muestras del usuario seleccionado y muestra la pantalla 4 en el panel
        /// </summary>
        private void btRegistrar_Click(object sender, EventArgs e)
        {
            log.Write("Action: el usuario ha pulsado el botón registrar huella");
            Usuarios usuario = (Usuarios)listaUsuarios.SelectedItem;
            // huella02 needs an initial value because the second capture may be skipped; huella01
            // is always assigned through out.
            NBioAPI.Type.FIR_TEXTENCODE huella01, huella02 = null;

            NBioAPI api = new NBioAPI();
            api.OpenDevice(NBioAPI.Type.DEVICE_ID.AUTO);
            // The second sample is taken only if the first succeeded, so ret keeps the first error
            // met.
            uint ret = capturarMuestra(api, out huella01);
            if (ret == NBioAPI.Error.NONE)
            {
                ret = capturarMuestra(api, out huella02);
            }
            // Closed before the result is checked, so a failed capture also releases the reader.
            api.CloseDevice(NBioAPI.Type.DEVICE_ID.AUTO);

            if (ret != NBioAPI.Error.NONE)
            {
                log.Write("Error al realizar la captura de la huella [" + ret.ToString() + "]");
                lblError.Text = _rm.GetString("captureFPError01", _culture) + " [" + ret.ToString() + "]";
                return;
            }
            lblError.Text = "";

            RegistrarHuella04 frmRH04 = new RegistrarHuella04(_culture, _rm, huella01, huella02, 1,
                usuario._member_id, this);
            // A Form must stop being top-level before it can be added to another control's
            // Controls collection, since WinForms rejects top-level children.
            frmRH04.TopLevel = false;
            panelPantallas.Controls.Add(frmRH04);
            frmRH04.FormBorderStyle = FormBorderStyle.None;
            frmRH04.Dock = DockStyle.Fill;
            frmRH04.Show();
            // Disabled while step 4 is open; the public checkUsuarioSeleccionadoLista sets it
            // again from the current selection.
            btRegistrar.Enabled = false;
        }

        private void InitializeComponent()
        {
            this.listaUsuarios = new System.Windows.Forms.ListBox();
            this.btRegistrar = new System.Windows.Forms.Button();
            this.panelPantallas = new System.Windows.Forms.Panel();
            this.lblError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listaUsuarios
            // 
            this.listaUsuarios.DisplayMember = "_DisplayName";
            this.listaUsuarios.Location = new System.Drawing.Point(12, 12);
            this.listaUsuarios.Name = "listaUsuarios";
            this.listaUsuarios.Size = new System.Drawing.Size(240, 470);
            this.listaUsuarios.TabIndex = 0;
            this.listaUsuarios.SelectedIndexChanged += new System.EventHandler(this.listaUsuarios_SelectedIndexChanged);
            // 
            // btRegistrar
            // 
            this.btRegistrar.Enabled = false;
            this.btRegistrar.Location = new System.Drawing.Point(12, 490);
            this.btRegistrar.Name = "btRegistrar";
            this.btRegistrar.Size = new System.Drawing.Size(240, 27);
            this.btRegistrar.TabIndex = 1;
            this.btRegistrar.Text = "Registrar huella";
            this.btRegistrar.UseVisualStyleBackColor = true;
            this.btRegistrar.Click += new System.EventHandler(this.btRegistrar_Click);
            // 
            // panelPantallas
            // 
            this.panelPantallas.Location = new System.Drawing.Point(264, 12);
            this.panelPantallas.Name = "panelPantallas";
            this.panelPantallas.Size = new System.Drawing.Size(660, 524);
            this.panelPantallas.TabIndex = 2;
            // 
            // lblError
            // 
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(12, 524);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(246, 30);
            this.lblError.TabIndex = 3;
            // 
            // Principal
            // 
            this.ClientSize = new System.Drawing.Size(936, 548);
            this.Controls.Add(this.listaUsuarios);
            this.Controls.Add(this.btRegistrar);
            this.Controls.Add(this.panelPantallas);
            this.Controls.Add(this.lblError);
            this.Name = "Principal";
            this.Text = "Security";
            this.Load += new System.EventHandler(this.Principal_Load);
            this.ResumeLayout(false);
        }

        private void listaUsuarios_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkUsuarioSeleccionadoLista();
        }
    }
}
