/*
 * Event arguments that pair a ContenedorTest result with an exception. Both are set once at
 * construction and read-only afterwards.
 */
using System;
using WS;

namespace NucleoNovaSmartPhone
{
    public class TestV2CompletedEventArgs : EventArgs
    {
        public TestV2CompletedEventArgs(ContenedorTest result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ContenedorTest Result { get; }
        public Exception Error { get; }
    }
}
