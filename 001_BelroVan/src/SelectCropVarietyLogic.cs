/*
 * Lists a crop's non-obsolete varieties from the global user database, sorted by their cropVariety
 * value.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace BelroVan
{
    public class SelectCropVarietyLogic
    {
        public SelectCropVarietyLogic()
        {
        }

        public List<CropVarietyDB> fetchingData(string cropID)
        {
            return Global.navigationState.userDatabase.getCon().Query<CropVarietyDB>("select * from CropVarietyDB where cropID=? and obsolete=0 ORDER BY cropVariety", cropID);
        }
    }
}
