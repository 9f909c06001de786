// Stand-in for Mono.Android's Java.Lang.Object (part of stubs/Android): the base of every
// Android object; Dispose lets go of the managed wrapper only, so the object itself stays.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose()
        {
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
