using System.Collections.Generic;

namespace BelroVan
{
    //for the Crop Plan Check Box Select List
    public class CRCell_LazyLoader_CropPlantingCheckBoxCell : CRCell_LazyLoader
    {

        private FieldAndCropPlantingDB_Stub _FieldAndCropPlantingStub;

        public CRCell_LazyLoader_CropPlantingCheckBoxCell(FieldAndCropPlantingDB_Stub stub)
        {

            _FieldAndCropPlantingStub = stub;

        }
        /// <summary>
        /// A stub may have no crop planting; the row then falls back to the field's name and
        /// nominal acres.
        /// </summary>
        public override void Reload()
        {
            if (Loaded == false)
            {
                //Load crop planting
                CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(_FieldAndCropPlantingStub.cropPlantingID);

                if (cropPlantingDB != null)
                {
                    //get the field info
                    FieldDB fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);

                    //if we have a crop planting then we know the acres
                    Title = fieldDB.fieldName;
                    Value2 = cropPlantingDB.acres + " acres";
                    Value3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
                    Value4 = "";
                }
                else
                {
                    //get the field info
                    FieldDB fieldDB = FieldDB_Manager.getField(_FieldAndCropPlantingStub.fieldID);

                    //if we don't have a crop planting then use the field acres nominal
                    Title = _FieldAndCropPlantingStub.fieldName;
                    // fieldDB comes from the stub's fieldID and is not null-checked. Value4 is not
                    // set on this path.
                    Value2 = fieldDB.acresNominal + " acres";
                    Value3 = "<No crops specified>";
                }

                Loaded = true;

            }
        }

    }
}
