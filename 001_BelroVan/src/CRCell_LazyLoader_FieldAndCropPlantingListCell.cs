/*
 * Fills one row of the select crop plan screen from a stub that holds a field and crop planting
 * id. If the planting is found, the row shows the field name, acres and crops. Otherwise it shows
 * the stub's field name, 0 acres and a no-crops note. Value3 and Value4 are cleared in every case,
 * and then Loaded is set.
 */
namespace BelroVan
{
    //for the Select Crop Plan screen
    public class CRCell_LazyLoader_FieldAndCropPlantingListCell : CRCell_LazyLoader
    {

        private FieldAndCropPlantingDB_Stub _Stub;

        public CRCell_LazyLoader_FieldAndCropPlantingListCell(FieldAndCropPlantingDB_Stub stub)
        {

            _Stub = stub;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                //Load crop planting
                CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(_Stub.cropPlantingID);

                // A planting id with no matching record is handled the same way as a field that
                // has no planting yet.
                if (cropPlantingDB != null)
                {

                    //get the field info
                    FieldDB fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);

                    Title = fieldDB.fieldName;
                    Value1 = cropPlantingDB.acres + " acres";
                    Value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);

                }
                else
                {

                    // With no planting, the field name comes straight from the stub, so no field
                    // record is read.
                    Title = _Stub.fieldName;
                    Value1 = "0 acres";
                    Value2 = "<No crops specified>";

                }

                Value3 = "";
                Value4 = "";

                Loaded = true;
            }

        }

    }
}
