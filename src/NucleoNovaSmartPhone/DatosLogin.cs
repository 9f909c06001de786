/*
 * Extends the login result with a Password field and copies seven fields from a given
 * ResultadoLogin. Password is not copied and must be assigned separately.
 */
using System;
using WS;

namespace NucleoNovaSmartPhone
{
    public class DatosLogin : ResultadoLogin
    {
        public String Password;

        public DatosLogin(ResultadoLogin mLogin)
        {
            AluId = mLogin.AluId;
            AluNovaId = mLogin.AluNovaId;
            BBDD = mLogin.BBDD;
            NombreCompleto = mLogin.NombreCompleto;
            Autoescuela = mLogin.Autoescuela;
            Usuario = mLogin.Usuario;
            NovaLicencia = mLogin.NovaLicencia;
        }
    }
}
