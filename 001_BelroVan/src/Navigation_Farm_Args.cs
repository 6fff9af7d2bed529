/*
 * Carries the farm record whose tagged points the farm navigation screen shows.
 */
using RenraTec.Models.FileSync;
using RenraTec.Models;

namespace BelroVan
{
    public class Navigation_Farm_Args
    {
        public FarmDB farm
        {
            get;
            set;
        }
        public Navigation_Farm_Args() { }
    }
}
