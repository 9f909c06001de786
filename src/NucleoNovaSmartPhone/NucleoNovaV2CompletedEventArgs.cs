/*
 * Event arguments that pair a ContenedorNucleoNova result with an exception. Both are fixed at
 * construction and read-only afterwards.
 */
using System;
using WS;

namespace NucleoNovaSmartPhone
{
    public class NucleoNovaV2CompletedEventArgs : EventArgs
    {
        public NucleoNovaV2CompletedEventArgs(ContenedorNucleoNova result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ContenedorNucleoNova Result { get; }
        public Exception Error { get; }
    }
}
