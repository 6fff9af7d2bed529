/*
 * Builds the display text for one row of the batch field work list. Reload looks up the work order
 * by id in the current user database, then its field and crop planting. It puts the field name in
 * Title, the crops and varieties in Value1, and a product summary followed by the application
 * window in Value2. Loaded is set only at the very end, so later Reload calls skip every lookup.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    //used on Batch Field Work List
    public class CRCell_LazyLoader_BatchFieldWorkListCell : CRCell_LazyLoader
    {
        /// <summary>
        /// Only Reload reads this id, and it resolves it against
        /// Global.navigationState.userDatabase when Reload runs, not when the cell is constructed.
        /// </summary>
        private String _FieldWorkOrderID = "";

        public CRCell_LazyLoader_BatchFieldWorkListCell(String FieldWorkOrderID)
        {

            _FieldWorkOrderID = FieldWorkOrderID;

        }

        public override void Reload()
        {

            if (Loaded == false)
            {

                // The order and its field, products and crop planting all come through
                // FieldWorkOrderDB_Manager, starting from this single record.
                FieldWorkOrderDB fieldWorkOrderDB = FieldWorkOrderDB_Manager.getFieldWorkOrder(_FieldWorkOrderID, Global.navigationState.userDatabase);

                FieldDB fieldDB = FieldWorkOrderDB_Manager.FieldDB(fieldWorkOrderDB);

                // pinDetail gathers the summary. Each section checks that it is non-empty before
                // adding a separator, so the text never starts with one.
                String pinDetail = "";
                // Seed and fertilizer orders list fertilizers first, then blends, each as name,
                // rate and unit. For example, fertilizers A at 100 and B at 50 with unit X give "A
                // 100 X, B 50 X". An entry whose fertilizer or blend lookup returns null is left
                // out entirely.
                if (fieldWorkOrderDB.isSeedWorkOrder || fieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerDB_List = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderDB);

                    foreach (FieldWorkOrderFertilizerDB fs in fieldWorkOrderFertilizerDB_List)
                    {
                        if (FieldWorkOrderFertilizerDB_Manager.Fertilizer(fs) != null)
                        {
                            if (pinDetail != "")
                            {
                                pinDetail = pinDetail + ", ";
                            }
                            pinDetail += FieldWorkOrderFertilizerDB_Manager.Fertilizer(fs).fertilizerName;
                            pinDetail = pinDetail + " " + fs.rate + " " + fs.rateUnit;
                        }
                    }

                    List<FieldWorkOrderBlendDB> fieldWorkOrderBlendDB_List = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderDB);
                    foreach (FieldWorkOrderBlendDB fs in fieldWorkOrderBlendDB_List)
                    {
                        BlendDB f = FieldWorkOrderBlendDB_Manager.Blend(fs);
                        if (f != null)
                        {
                            if (pinDetail != "")
                            {
                                pinDetail = pinDetail + ", ";
                            }
                            pinDetail += f.description;
                            pinDetail = pinDetail + " " + fs.rate + " " + fs.rateUnit;
                        }
                    }
                }
                // Spray products are appended after any text already built. Each is written as
                // herbicide and rate in parentheses, and rateType is added only when it is
                // non-empty: "H (2 L)" or "H (2)".
                if (fieldWorkOrderDB.isSprayWorkOrder)
                {
                    foreach (FieldWorkOrderProductDB s in FieldWorkOrderDB_Manager.Products(fieldWorkOrderDB))
                    {
                        if (pinDetail != "")
                        {
                            pinDetail = pinDetail + ", ";
                        }
                        pinDetail = pinDetail + s.herbicide + " (" + s.rate;
                        if (s.rateType != null && s.rateType.Equals("") == false)
                        {
                            pinDetail = pinDetail + " " + s.rateType;
                        }
                        pinDetail = pinDetail + ")";
                    }
                }
                // For field work orders the whole summary is replaced, not appended, by the first
                // entry's fieldWorkType. With no entries, the earlier text stays.
                if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkDB_List = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderDB);
                    if (fieldWorkOrderFieldWorkDB_List.Count > 0)
                    {
                        pinDetail = fieldWorkOrderFieldWorkDB_List[0].fieldWorkType;
                    }
                }

                //create the Window Type and Detail String
                String windowTypeandDetailText = FieldWorkOrderDB_Manager.WindowTypeAndDetailString(fieldWorkOrderDB);
                // The window text goes on its own line after the summary, or stands alone when the
                // summary is empty.
                if (windowTypeandDetailText != "")
                {
                    if (pinDetail != "")
                    {
                        pinDetail = pinDetail + System.Environment.NewLine;
                    }
                    pinDetail += "Window: " + windowTypeandDetailText;
                }

                Title = fieldDB.fieldName;
                Value1 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB));
                Value2 = pinDetail;
                // Because this is set last, an exception above leaves the cell unloaded, and the
                // next Reload runs every lookup again.
                Loaded = true;

            }

        }
    }
}
