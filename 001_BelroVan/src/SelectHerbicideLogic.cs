/*
 * Loads non-obsolete herbicides sorted by name and drops those whose name is exactly the empty
 * string.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace BelroVan
{
    public class SelectHerbicideLogic
    {
        public SelectHerbicideLogic()
        {
        }

        public List<HerbicideDB> fetchingData()
        {
            var herbs = Global.navigationState.userDatabase.getCon().Query<HerbicideDB>("select * from HerbicideDB WHERE obsolete=0 ORDER BY name");

            for (int i = 0; i < herbs.Count; i++)
            {
                if (herbs[i].name != "") continue;
                herbs.Remove(herbs[i]);
                // Stepping back rechecks the item that shifted into this index; for names A, "",
                // "", B, both empty entries go.
                i--;
            }

            return herbs;
        }
    }
}
