/*
 * Returns every FertilizerRateUnitDB row, unfiltered and in no set order, through a static method;
 * the constructor does nothing.
 */
using System.Collections.Generic;
using RenraTec;
using RenraTec.Models;

namespace BelroVan
{
    public class FertilizerRateUnitLogic
    {
        public FertilizerRateUnitLogic() { }


        public static List<FertilizerRateUnitDB> getList()
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            List<FertilizerRateUnitDB> retList = db.Query<FertilizerRateUnitDB>("select * from FertilizerRateUnitDB");

            return retList;
        }
    }
}
