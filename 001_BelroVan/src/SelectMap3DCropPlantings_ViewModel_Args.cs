/*
 * Passes the Map3DObject that the crop selection screen fills in, together with an administrator
 * flag.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class SelectMap3DCropPlantings_ViewModel_Args
    {
        public Map3DObject map3DObject
        {
            get;
            set;
        }
        public bool IsAdministrator
        {
            get;
            set; 
        }
        public SelectMap3DCropPlantings_ViewModel_Args()
        {
        }
    }
}
