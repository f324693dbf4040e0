using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using NITGEN.SDK.NBioBSP;
using TalsaNix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServidorFixture : IDisposable
{
    public HttpListener Servidor = Iniciar();

    /// <summary>
    /// Static so a test can restart the server after closing it; registrations survive a restart
    /// because the stub keeps them in a static dictionary.
    /// </summary>
    public static HttpListener Iniciar()
    {
        return Stubs.Servidor.Iniciar("http://127.0.0.1:8731/",
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usuarios.txt"));
    }

    public void Dispose() { Servidor.Close(); }
}

public class PantallasTests : IClassFixture<ServidorFixture>, IDisposable
{
    private readonly ServidorFixture servidor;
    /// <summary>
    /// Same base name and assembly as Principal's manager, so Texto yields the exact strings the
    /// screens display.
    /// </summary>
    private readonly ResourceManager rm = new ResourceManager("TalsaNix.Textos", typeof(Principal).Assembly);
    private readonly Principal principal = new Principal();

    public PantallasTests(ServidorFixture servidor)
    {
        this.servidor = servidor;
        Dedo("90", "muestra");
    }

    public void Dispose() { principal.Dispose(); }

    /// <summary>
    /// Reads a private instance field of the object's runtime type by name; a wrong name makes
    /// GetField return null and the GetValue call throw.
    /// </summary>
    private static T Campo<T>(object objeto, string nombre)
    {
        return (T)objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
    }

    private static string Etiqueta(Form form, string nombre) { return Campo<Label>(form, nombre).Text; }

    private string Texto(string clave) { return rm.GetString(clave, CultureInfo.CurrentUICulture); }

    /// <summary>
    /// Writes the quality, a newline and the data to one fixed temp file, which the stub reads as
    /// first line and rest; null data unsets the variable, so the stub capture returns an error
    /// code.
    /// </summary>
    private static void Dedo(string calidad, string datos)
    {
        string fichero = Path.Combine(Path.GetTempPath(), "dedo-pruebas.txt");
        File.WriteAllText(fichero, calidad + "\n" + datos);
        Environment.SetEnvironmentVariable("NBIOBSP_FINGER", datos == null ? null : fichero);
    }

    /// <summary>
    /// PerformClick does nothing unless the button can be selected, so forms must be shown first;
    /// DoEvents then runs the messages the click queued.
    /// </summary>
    private static void Pulsar(Form form, string boton)
    {
        Campo<Button>(form, boton).PerformClick();
        Application.DoEvents();
    }

    /// <summary>
    /// Polls every 20 ms for up to 20 seconds and never fails by itself: a timeout shows up in the
    /// assert that follows.
    /// </summary>
    private static void Esperar(Func<bool> condicion)
    {
        DateTime fin = DateTime.Now.AddSeconds(20);
        while (!condicion() && DateTime.Now < fin)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Assumes the capture succeeds with the current finger; otherwise the panel stays empty and
    /// Controls[0] throws.
    /// </summary>
    private RegistrarHuella04 AbrirPaso4()
    {
        principal.Show();
        Campo<ListBox>(principal, "listaUsuarios").SelectedIndex = 0;
        Pulsar(principal, "btRegistrar");
        return (RegistrarHuella04)Campo<Panel>(principal, "panelPantallas").Controls[0];
    }

    /// <summary>
    /// Skips the reader and step 4: step 5 gets the given member_id and two literal samples and is
    /// embedded the way Principal embeds step 4.
    /// </summary>
    private RegistrarHuella05 AbrirPaso5(int member_id)
    {
        principal.Show();
        RegistrarHuella05 paso5 = new RegistrarHuella05(CultureInfo.CurrentUICulture, rm, principal, member_id, "uno", "dos");
        paso5.TopLevel = false;
        Campo<Panel>(principal, "panelPantallas").Controls.Add(paso5);
        paso5.Show();
        return paso5;
    }

    [Fact]
    public void Principal_carga_los_usuarios_del_servidor()
    {
        principal.Show();
        ListBox lista = Campo<ListBox>(principal, "listaUsuarios");
        // Expects usuarios.txt to hold exactly four non-blank lines.
        Assert.Equal(4, lista.Items.Count);
        Assert.Equal("[A001] Ana García López", lista.GetItemText(lista.Items[0]));
    }

    [Fact]
    public void Registrar_huella_solo_con_un_usuario_seleccionado()
    {
        principal.Show();
        ListBox lista = Campo<ListBox>(principal, "listaUsuarios");
        Button boton = Campo<Button>(principal, "btRegistrar");
        Assert.False(boton.Enabled);
        lista.SelectedIndex = 1;
        Assert.True(boton.Enabled);
        lista.SelectedIndex = -1;
        Assert.False(boton.Enabled);
    }

    [Fact]
    public void Capturas_del_lector_en_principal_y_en_el_paso4()
    {
        // With no finger the first capture fails, so the error label gets the code and no screen
        // opens.
        Dedo("90", null);
        principal.Show();
        Campo<ListBox>(principal, "listaUsuarios").SelectedIndex = 0;
        Pulsar(principal, "btRegistrar");
        Assert.StartsWith(Texto("captureFPError01") + " [", Etiqueta(principal, "lblError"));
        Assert.Empty(Campo<Panel>(principal, "panelPantallas").Controls);

        Dedo("90", "muestra");
        RegistrarHuella04 paso4 = AbrirPaso4();
        // Walks step 4's checks in order: no finger gives the capture error, quality 50 the
        // bad-quality text, different data the invalid text with Siguiente still disabled, and the
        // registered data the validated text that enables it.
        Dedo("90", null);
        Pulsar(paso4, "capturarButton");
        Assert.StartsWith(Texto("captureFPError01") + " [", Etiqueta(paso4, "resultadoCaptura"));
        Dedo("50", "muestra");
        Pulsar(paso4, "capturarButton");
        Assert.StartsWith(Texto("captureFPBadQuality"), Etiqueta(paso4, "resultadoCaptura"));
        Dedo("90", "otro dedo");
        Pulsar(paso4, "capturarButton");
        Assert.Equal(Texto("invalidFP"), Etiqueta(paso4, "resultadoCaptura"));
        Assert.False(Campo<Button>(paso4, "btSiguiente").Enabled);
        Dedo("90", "muestra");
        Pulsar(paso4, "capturarButton");
        Assert.Equal(Texto("validatedFP"), Etiqueta(paso4, "resultadoCaptura"));
        Assert.True(Campo<Button>(paso4, "btSiguiente").Enabled);
    }

    [Fact]
    public void Cancelar_el_paso4_vuelve_a_la_lista()
    {
        RegistrarHuella04 paso4 = AbrirPaso4();
        Button boton = Campo<Button>(principal, "btRegistrar");
        Assert.False(boton.Enabled);
        Pulsar(paso4, "btCancelar");
        Assert.True(paso4.IsDisposed);
        Assert.True(boton.Enabled);
    }

    [Fact]
    public void Finalizar_registra_y_valida_las_huellas_en_el_paso5()
    {
        RegistrarHuella04 paso4 = AbrirPaso4();
        Pulsar(paso4, "capturarButton");
        Pulsar(paso4, "btSiguiente");
        // pantallaRegistro05 is only assigned by setPantallaRegistro05, so this checks that moving
        // to step 5 called it.
        RegistrarHuella05 paso5 = Campo<RegistrarHuella05>(principal, "pantallaRegistro05");
        Assert.Same(Campo<Panel>(principal, "panelPantallas"), paso5.Parent);
        Assert.False(paso4.Visible);
        // Every text change on the result labels must happen on the test's UI thread; a change
        // raised on any other thread sets otroHilo.
        int hilo = Thread.CurrentThread.ManagedThreadId;
        bool otroHilo = false;
        foreach (string nombre in new[] { "res02", "res03", "res04", "resultadoCaptura" })
            Campo<Label>(paso5, nombre).TextChanged += (s, e) => otroHilo |= Thread.CurrentThread.ManagedThreadId != hilo;

        Esperar(() => Etiqueta(paso5, "resultadoCaptura") == Texto("txtRegisteredOK"));
        Assert.Equal(Texto("txtRegisteredOK"), Etiqueta(paso5, "resultadoCaptura"));
        Assert.Equal(Texto("txtOK"), Etiqueta(paso5, "res02"));
        // A001 is the codigo the stub's verifyFPManager returns for the member whose stored
        // samples contain the sent one.
        Assert.Equal(Texto("txtOK") + " [A001]", Etiqueta(paso5, "res03"));
        Assert.Equal(Texto("txtOK") + " [A001]", Etiqueta(paso5, "res04"));
        Assert.False(otroHilo);

        Pulsar(paso5, "closeButton");
        Assert.True(paso5.IsDisposed);
    }

    [Fact]
    public void Paso5_de_un_usuario_desconocido_no_registra()
    {
        // Member 999 is absent from usuarios.txt, so the stub's registerUser answers RETURN_CODE
        // 1.
        RegistrarHuella05 paso5 = AbrirPaso5(999);
        Esperar(() => Etiqueta(paso5, "res02") == Texto("txtError"));
        Assert.Equal(Texto("txtError"), Etiqueta(paso5, "res02"));
        Assert.Equal(Texto("txtOK"), Etiqueta(paso5, "res01"));
    }

    [Fact]
    public void Sin_servidor_se_muestra_el_error_de_conexion()
    {
        RegistrarHuella04 paso4 = AbrirPaso4();
        Pulsar(paso4, "capturarButton");
        // Closed after step 4, so only step 5's calls and a new Principal's load meet a dead
        // endpoint.
        servidor.Servidor.Close();
        try
        {
            Pulsar(paso4, "btSiguiente");
            RegistrarHuella05 paso5 = Campo<RegistrarHuella05>(principal, "pantallaRegistro05");
            Esperar(() => Etiqueta(paso5, "res02") == Texto("txtError"));
            Assert.Equal(Texto("txtError"), Etiqueta(paso5, "res01"));
            Assert.Equal(Texto("txtConnectionError"), Etiqueta(paso5, "resultadoCaptura"));

            using (Principal otra = new Principal())
            {
                otra.Show();
                Assert.Equal(Texto("txtConnectionError"), Etiqueta(otra, "lblError"));
                Assert.Empty(Campo<ListBox>(otra, "listaUsuarios").Items);
            }
        }
        finally
        {
            servidor.Servidor = ServidorFixture.Iniciar();
        }

        // El servicio de validación no responde: el registro se hace, pero ninguna huella se da por validada
        HttpListener validacion = new HttpListener();
        // HttpListener sends each request to the longest matching prefix, so calls under
        // /fpdatabase/ get 503 here while the rest still reach the stub.
        validacion.Prefixes.Add("http://127.0.0.1:8731/fpdatabase/");
        validacion.Start();
        new Thread(() =>
        {
            try { while (true) { HttpListenerContext ctx = validacion.GetContext(); ctx.Response.StatusCode = 503; ctx.Response.Close(); } }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        try
        {
            // Member 2 registers, but with validation failing both lookups report not found and
            // the overall result is the process error.
            RegistrarHuella05 sinValidacion = AbrirPaso5(2);
            Esperar(() => Etiqueta(sinValidacion, "resultadoCaptura") == Texto("txtErrorProcess"));
            Assert.Equal(Texto("txtOK"), Etiqueta(sinValidacion, "res02"));
            Assert.Equal(Texto("txtNotFound"), Etiqueta(sinValidacion, "res03"));
            Assert.Equal(Texto("txtNotFound"), Etiqueta(sinValidacion, "res04"));
            Assert.Equal(Texto("txtErrorProcess"), Etiqueta(sinValidacion, "resultadoCaptura"));
        }
        finally
        {
            validacion.Close();
        }
    }

    [Fact]
    public void RegistrarHuella_solo_es_true_con_RETURN_CODE_0()
    {
        Assert.True(AbrirPaso4().registrarHuella());
        NBioAPI.Type.FIR_TEXTENCODE huella = new NBioAPI.Type.FIR_TEXTENCODE { TextFIR = "bXVlc3RyYQ==" };
        RegistrarHuella04 desconocido = new RegistrarHuella04(CultureInfo.CurrentUICulture, rm, huella, huella, 1, 999, principal);
        Assert.False(desconocido.registrarHuella());
    }

    [Fact]
    public void GetElement_lee_el_primer_elemento()
    {
        foreach (Func<string, string, string> getElement in new Func<string, string, string>[] { RegistrarHuella04.getElement, RegistrarHuella05.getElement })
        {
            // Both getElement versions must return the first match, "false" for a missing element
            // and "" for text that is not XML.
            Assert.Equal("0", getElement("<r><RETURN_CODE>0</RETURN_CODE><RETURN_CODE>1</RETURN_CODE></r>", "RETURN_CODE"));
            Assert.Equal("false", getElement("<r/>", "RETURN_CODE"));
            Assert.Equal("", getElement("no es xml", "RETURN_CODE"));
        }
    }

    [Fact]
    public void BuildSOAPMessage_da_los_bytes_UTF8()
    {
        foreach (Func<string, string, string, string> build in new Func<string, string, string, string>[] { RegistrarHuella04.buildSOAPMessage, RegistrarHuella05.buildSOAPMessage })
        {
            Assert.Equal("", build("<a/>", "checkWSResult.xsl", "utf-8"));
            // The ñ is expected back as the two characters U+00C3 U+00B1, its UTF-8 bytes C3 B1
            // each read as one character, with the declared encoding turned into utf-8; with
            // checkWSResult.xsl the expected result is "".
            Assert.Equal("<?xml encoding=\"utf-8\"?><a>\u00C3\u00B1</a>", build("<?xml encoding=\"utf-16\"?><a>ñ</a>", "checkWS.xsl", "utf-8"));
        }
    }
}
