/*
 * Fills one row of the crop plan list from a crop planting id. Title gets the field name, Value1
 * the acres followed by " acres", and Value2 the crops and varieties. A missing planting, or any
 * exception, blanks every value instead and the exception is logged. Loaded is set in every case,
 * so a failed lookup is not retried.
 */
using System;

namespace BelroVan
{
    //for the Crop Plan List
    public class CRCell_LazyLoader_CropPlantingListCell : CRCell_LazyLoader
    {

        /// <summary>
        /// This is the planting id that Reload passes to CropPlantingDB_Manager.getCropPlanting.
        /// </summary>
        private String _CropPlantingID = "";

        public CRCell_LazyLoader_CropPlantingListCell(String CropPlantingID)
        {

            _CropPlantingID = CropPlantingID;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                // result becomes true only after the planting is found and all five values are
                // set. It decides whether the blanking below runs.
                bool result = false;
                try
                {
                    //Load crop planting
                    CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(_CropPlantingID);

                    if (cropPlantingDB != null)
                    {

                        //get the field info
                        FieldDB fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);

                        Title = fieldDB.fieldName;
                        Value1 = cropPlantingDB.acres + " acres";
                        Value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
                        Value3 = "";
                        Value4 = "";

                        result = true;

                    }
                }
                catch (Exception ex)
                {
                    result = false;
                    Global.Logger?.LogError(ex.ToString());
                }

                // This also clears values set before a throw. For example, if the crops string
                // lookup fails after Title was set, Title ends up empty too.
                if (result == false)
                {
                    Title = "";
                    Value1 = "";
                    Value2 = "";
                    Value3 = "";
                    Value4 = "";
                }
                Loaded = true;
            }
        }

    }
}
