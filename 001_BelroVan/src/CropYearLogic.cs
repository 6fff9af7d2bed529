/*
 * Supplies the list of crop years offered for selection.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan
{
    public class CropYearLogic
    {
        public CropYearLogic()
        {
        }

        /// <summary>
        /// Outside add/edit the years come from the user database. For add/edit it builds 120
        /// years, from local-time year Y minus 20 through Y plus 99, in ascending order.
        /// </summary>
        public List<int> fetchingData(bool isAddEditCrop)
        {
            List<int> cropYearsList = new List<int>();

            if (!isAddEditCrop)
            {
                return Global.navigationState.userDatabase.getCropsYear();
            }

            int thisYear = DateTime.Now.Year;
            // if Add or Edit a cropplanting do this instead

            for (int i = 20; i > 0; i--)
            {
                cropYearsList.Add(thisYear - i);
            }
            cropYearsList.Add(thisYear);
            for (int i = 1; i < 100; i++)
            {
                cropYearsList.Add(thisYear + i);
            }



            return cropYearsList;
        }
    }
}
