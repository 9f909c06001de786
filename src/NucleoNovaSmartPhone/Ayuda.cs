/*
 * Holds one help entry as three strings: text, page and book. The constructor sets all three, and
 * each stays writable afterwards.
 */
using System;

namespace NucleoNovaSmartPhone
{
    public class Ayuda
    {
        public String Texto { get; set; }
        public String Pagina { get; set; }
        public String Libro { get; set; }

        public Ayuda(String Texto, String Pagina, String Libro)
        {
            this.Texto = Texto; this.Pagina = Pagina; this.Libro = Libro;
        }
    }
}
