/*
 * Carries the reply to a share-result request: the returned string on success, or a null Result
 * with the exception on failure.
 */
using System;

namespace NucleoNovaSmartPhone
{
    public class ResultadoCompartidoCompletedEventArgs : EventArgs
    {

        public ResultadoCompartidoCompletedEventArgs(string result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public string Result { get; }

        public Exception Error { get; }

    }
}
