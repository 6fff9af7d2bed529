/*
 * Forwards debug, error and trace messages to the shared Global.Logger through the
 * Microsoft.Extensions.Logging extension methods. The null-conditional calls make each method do
 * nothing while no logger is set.
 */
using RenraTec;
using RenraTec.Http;
using RenraTec.Logging;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class CRLogger : ICRLogger
    {
        #region Debug

        public CRLogger()
        {
        }

        public void Debug(string message)
        {
            Global.Logger?.LogDebug(message);
        }

        public void Error(string message)
        {
            Global.Logger?.LogError(message);
        }

        public void Trace(string message)
        {
            Global.Logger?.LogTrace(message);
        }

        public void Trace2(string message)
        {
        }

        #endregion Debug

    }
}
