using System;
using System.IO;

namespace TalsaNix
{
    /// <summary>
    /// Escribe las trazas de la aplicación, con fecha y hora, en Security.log junto al programa
    /// </summary>
    public class Log
    {
        private static readonly object bloqueo = new object();
        private static readonly string fichero = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Security.log");

        public void Write(string texto)
        {
            lock (bloqueo)
            {
                File.AppendAllText(fichero, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + texto + Environment.NewLine);
            }
        }
    }
}
