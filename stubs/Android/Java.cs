// Stand-in for Mono.Android's Java.Lang.Object (part of stubs/Android): the base of every
// Android object; Dispose lets go of the managed wrapper only, so the object itself stays.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        internal object Valor;

        public void Dispose()
        {
        }

        public static implicit operator Object(int Valor)
        {
            return new Object { Valor = Valor };
        }

        public override string ToString()
        {
            return Valor?.ToString() ?? base.ToString();
        }
    }
}
