/*
 * Holds one user's name, surname, code, type, fingerprint flag and dealer, centre and member ids.
 * crearUsuario sets all of them at once and derives the display name from the code, name and
 * surname.
 */
using System;

namespace TalsaNix
{
    class Usuarios
    {

        public string _nombre { get; set; }
        public string _apellidos { get; set; }
        public string _codigo { get; set; }
        public string _DisplayName { get; set; }
        public int _usertype;
        public int _member_id { get; set; }
        public bool _fingerprint;
        public int _id_dealer;
        public int _id_centro;


        public void crearUsuario (string nombre, string apellidos, int usertype, bool fingerprint, int idDealer, int idCentro, int memberID, string codigoUsuario)
        {
            this._nombre = nombre;
            this._apellidos = apellidos;
            this._usertype = usertype;
            this._fingerprint = fingerprint;
            this._id_dealer = idDealer;
            this._id_centro = idCentro;
            this._member_id = memberID;
            this._codigo = codigoUsuario;
            // Requires _codigo to be set first; code "7", name "N" and surname "A" give "[7] N A".
            this._DisplayName = "[" +  this._codigo + "] " + this._nombre + " " + this._apellidos;
        }


        /// <summary>
        /// Unlike _DisplayName this omits the code; unset null names format as empty text, giving a
        /// single space.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1}", this._nombre, this._apellidos);
        }
    }
}
