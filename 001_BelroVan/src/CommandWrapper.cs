/*
 * Provides a parameterless ICommandWrapper implementation that holds no state.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class CommandWrapper : ICommandWrapper
    {
        public CommandWrapper()
        {
            
        }
    }
}
