/*
 * Carries the soil test that SoilTestViewOnly_ViewModel reads each time it refreshes.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class SoilTestViewOnly_Args
    {
        public ISoilTest soilTest { get; set; }

        public SoilTestViewOnly_Args()
        {
        }
    }
}
