/*
 * Layer for the paths routed here by extension. Display returns a new result with empty bounds and
 * adds nothing to the view, whether or not the context is set and the file exists.
 */
using RenraTec.Models;
using System.IO;

namespace BelroVan
{
    public class Generic_Map_Layer_Bpw : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_Bpw(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(string localPath, ICRMapView cRMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                if (File.Exists(localPath))
                {                    
                }
            }
            return result;
        }
    }
}
