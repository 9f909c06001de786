// Stand-in for Mono.Android's Java.Lang.Object (part of stubs/Android): the base of every
// Android object; Dispose lets go of the managed wrapper only: the object itself stays, and what is
// read through the disposed wrapper throws.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        protected bool Liberado;

        public void Dispose()
        {
            Liberado = true;
        }

        /// <summary>
        /// A Java Integer in Android; nothing here reads its value.
        /// </summary>
        public static implicit operator Object(int Valor)
        {
            return new Object();
        }
    }
}
