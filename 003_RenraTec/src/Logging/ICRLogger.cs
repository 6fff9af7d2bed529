/*
 * Declares a logger with Debug, Error, Trace and Trace2 methods, each taking one message.
 */
namespace RenraTec.Logging
{
    public interface ICRLogger
    {
        void Debug(string message);
        void Error(string message);
        void Trace(string message);
        void Trace2(string message);
    }
}
