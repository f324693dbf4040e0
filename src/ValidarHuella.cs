/*
 * Form shell that only keeps the culture, resource manager and main window passed to its
 * constructor; it builds no controls and has no behaviour of its own.
 */
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace TalsaNix
{
    /// <summary>
    /// Pantalla de validación de huella
    /// </summary>
    public class ValidarHuella : Form
    {
        private CultureInfo _culture;
        private ResourceManager _rm;
        private Principal _principal;

        public ValidarHuella(CultureInfo culture, ResourceManager rm, Principal principal)
        {
            _culture = culture;
            _rm = rm;
            _principal = principal;
        }
    }
}
