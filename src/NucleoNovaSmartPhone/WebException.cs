/*
 * Declares a parameterless exception type that adds nothing to Exception.
 */
using System;

namespace NucleoNovaSmartPhone
{
    public class WebException : Exception
    {
        public WebException() {}
    }
}
