using System;

namespace NucleoNovaSmartPhone
{
    /// <summary>
    /// Reply to a finished-test send; TestFinalizadoFichero names the queue file of a resend (to
    /// delete on success) and is null for a live send.
    /// </summary>
    public class TestFinalizadoV2CompletedEventArgs : EventArgs
    {

        public TestFinalizadoV2CompletedEventArgs(int result, Exception error,string TestFinalizadoFichero)
        {
            Result = result;
            this.TestFinalizadoFichero = TestFinalizadoFichero;
            Error = error;
        }

        public int Result { get; }
        public string TestFinalizadoFichero{ get; }

        public Exception Error { get; }

    }

}
