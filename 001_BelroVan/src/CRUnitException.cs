/*
 * Defines the exception thrown by failed assertions, which carries a tag naming the failed check.
 * Only the message-and-tag constructor sets the tag; the other constructors leave it empty.
 */
namespace BelroVan
    {
    using System;

    public class CRUnitException : Exception
    {
        public string ExceptionTag { get; set; } = "";
        public CRUnitException()
        { }

        public CRUnitException(string message, string exceptionTag)
            : base(message)
        {
            ExceptionTag = exceptionTag;
        }


        public CRUnitException(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
