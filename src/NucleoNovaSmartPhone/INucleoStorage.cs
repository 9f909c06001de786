/*
 * Storage contract for the core: typed key-value writes and reads of int, string and bool, with
 * each read taking a default value, plus named file streams, existence checks and deletion.
 */
namespace NucleoNovaSmartPhone
{
    using System.IO;

    public interface INucleoStorage
    {
        void Write(string Clave, int Valor);
        int Read(string Clave, int Defecto);
        void Write(string Clave, string Valor);
        string Read(string Clave, string Defecto);
        void Write(string Clave, bool Valor);
        bool Read(string Clave, bool Defecto);
        Stream WriteStream(string Fichero);
        Stream ReadStream(string Fichero);
        bool FileExists(string Fichero);
        bool DeleteFile(string Fichero);
    }
}
