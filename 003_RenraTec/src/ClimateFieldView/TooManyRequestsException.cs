/*
 * Exception type with the three usual constructors, adding nothing beyond message and inner
 * exception.
 */
using System;

namespace RenraTec.ClimateFieldView
{
    public class TooManyRequestsException : Exception
    {
        public TooManyRequestsException() { }
        public TooManyRequestsException(string message) : base(message) { }
        public TooManyRequestsException(string message, Exception inner) : base(message, inner) { }
    }
}
