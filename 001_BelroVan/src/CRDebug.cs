/*
 * Implements ICRDebug with a WriteLine that discards its text.
 */
using RenraTec;

namespace BelroVan
{
    public class CRDebug : ICRDebug
    {
        public CRDebug()
        {
        }

        public void WriteLine(string text)
        {
        }
    }
}
