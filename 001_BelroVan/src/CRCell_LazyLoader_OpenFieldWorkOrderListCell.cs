/*
 * Fills one row of the open field work order list, whose four values feed the wedges of a pie
 * shape. Reload loads the order, its field, operations and crop planting, and builds a product
 * summary plus the window text. Title becomes the field name with the crop year. The wedge values
 * start as "Error" and are copied into Value1 to Value4 only after the try block. Any exception
 * leaves them at "Error" and logs how far the try block got. Every assignment raises its own
 * PropertyChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace BelroVan
{
    //used on Piend Field Work List
    public class CRCell_LazyLoader_OpenFieldWorkOrderListCell : CRCell_LazyLoader, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the work order id. It is looked up in Global.navigationState.userDatabase on the
        /// first Reload.
        /// </summary>
        private String _FieldWorkOrderID = "";
        /// <summary>
        /// Set once at construction. Its only use is deciding whether the Not Approved label
        /// applies.
        /// </summary>
        private Boolean isConsultant;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for memberName. Reload passes each name explicitly.
        /// </summary>
        protected void OnNotifyPropertyChanged([CallerMemberName] String memberName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(memberName));
        }

        public CRCell_LazyLoader_OpenFieldWorkOrderListCell(String FieldWorkOrderID, Boolean isConsultant)
        {
            _FieldWorkOrderID = FieldWorkOrderID;
            this.isConsultant = isConsultant;
        }

        public override void Reload()
        {
            if (Loaded == false)
            {
                // These defaults are what a row shows when the try block fails before step 7
                // finishes.
                String valuePieWedge1 = "Error"; //for the pie chart the pie shape, looks like people call it a pie wedge or a pie sector I'll use wedge
                String valuePieWedge2 = "Error";
                String valuePieWedge3 = "Error";
                String valuePieWedge4 = "Error";

                // traceStep records the last checkpoint the try block passed. It is written into
                // the error log, so a failure can be placed between two checkpoints.
                int traceStep = 0;
                try
                {
                    FieldWorkOrderDB fieldWorkOrderDB = FieldWorkOrderDB_Manager.getFieldWorkOrder(_FieldWorkOrderID, Global.navigationState.userDatabase);
                    // Null results are logged, but execution continues. A null record is
                    // dereferenced further down and ends up in the catch.
                    if (fieldWorkOrderDB == null)
                    {
                        Global.Logger?.LogError("Error7744231:fieldWorkOrderDB==null");
                    }

                    traceStep = 1;
                    FieldDB fieldDB = FieldWorkOrderDB_Manager.FieldDB(fieldWorkOrderDB);
                    if (fieldDB == null)
                    {
                        Global.Logger?.LogError("Error7744232:fieldDB==null");
                    }

                    traceStep = 2;
                    List<FieldOperationDB> fieldOperations = FieldWorkOrderDB_Manager.FieldOperations(fieldWorkOrderDB);
                    if (fieldOperations == null)
                    {
                        Global.Logger?.LogError("Error7744233:fieldOperations==null");
                    }

                    String pinDetail = "";
                    // Seed and fertilizer orders list fertilizer names, then blend descriptions,
                    // joined by a bare comma without rates. Null lookups are skipped.
                    if (fieldWorkOrderDB.isSeedWorkOrder || fieldWorkOrderDB.isFertilizerWorkOrder)
                    {
                        List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerDB_List = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderDB);

                        foreach (FieldWorkOrderFertilizerDB fs in fieldWorkOrderFertilizerDB_List)
                        {
                            if (FieldWorkOrderFertilizerDB_Manager.Fertilizer(fs) != null)
                            {
                                if (pinDetail != "")
                                {
                                    pinDetail += ",";
                                }
                                pinDetail += FieldWorkOrderFertilizerDB_Manager.Fertilizer(fs).fertilizerName;
                            }
                        }

                        List<FieldWorkOrderBlendDB> fieldWorkOrderBlendDB_List = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderDB);
                        foreach (FieldWorkOrderBlendDB fs in fieldWorkOrderBlendDB_List)
                        {
                            BlendDB blendDB = FieldWorkOrderBlendDB_Manager.Blend(fs);
                            if (blendDB != null)
                            {
                                if (pinDetail != "")
                                {
                                    pinDetail += ",";
                                }
                                pinDetail += blendDB.description;
                            }
                        }
                    }

                    traceStep = 3;
                    // Spray orders replace any earlier text with one line per product. For
                    // example, two products give "H1 (2 L)" and "H2 (1)" separated by a newline.
                    // rateType is added only when it is non-empty.
                    if (fieldWorkOrderDB.isSprayWorkOrder)
                    {
                        List<FieldWorkOrderProductDB> fieldWorkOrderProductDB_list = FieldWorkOrderDB_Manager.Products(fieldWorkOrderDB);
                        List<String> products = new List<String>();

                        foreach (FieldWorkOrderProductDB fs in fieldWorkOrderProductDB_list)
                        {
                            String product = fs.herbicide + " (" + fs.rate;
                            if (fs.rateType != null && fs.rateType.Equals("") == false)
                            {
                                product += " " + fs.rateType;
                            }
                            product += ")";

                            products.Add(product);
                        }

                        pinDetail = String.Join("\n", products);
                    }

                    traceStep = 4;
                    // A field work order replaces the summary with the first entry's type. The
                    // earlier text is kept only when there are no entries.
                    if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                    {
                        List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkDB_List = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderDB);
                        if (fieldWorkOrderFieldWorkDB_List.Count > 0)
                        {
                            pinDetail = fieldWorkOrderFieldWorkDB_List[0].fieldWorkType;
                        }
                    }

                    traceStep = 5;
                    //create the Window Type and Detail String
                    String windowTypeandDetailText = FieldWorkOrderDB_Manager.WindowTypeAndDetailString(fieldWorkOrderDB);
                    // The window text goes on its own line after the summary, or stands alone when
                    // the summary is empty.
                    if (windowTypeandDetailText != "")
                    {
                        if (pinDetail != "")
                        {
                            pinDetail = pinDetail + System.Environment.NewLine;
                        }
                        pinDetail += "Window: " + windowTypeandDetailText;
                    }

                    traceStep = 6;

                    // Title is the field name followed by the planting's crop year in parentheses.
                    // If this throws, Title keeps its previous value, because Title has no Error
                    // default.
                    Title = fieldDB.fieldName + " (" + FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB).cropYear.ToString() + ")";
                    OnNotifyPropertyChanged("Title");

                    traceStep = 7;

                    // Nested conditional: the result is "Not Approved" only when the farmer has
                    // not approved, the cell is for a consultant, and the consultant has not
                    // approved either. Every other combination gives an empty string.
                    String fieldWorkOrderApprovedDescription = fieldWorkOrderDB.approvedByFarmer == false ? (isConsultant && !fieldWorkOrderDB.approvedByConsultant) ? "Not Approved" : "" : "";

                    // Any recorded field operation marks the order as Started, and this takes
                    // priority over the approval text.
                    valuePieWedge1 = fieldOperations.Count > 0 ? "Started" : fieldWorkOrderApprovedDescription;
                    valuePieWedge2 = fieldDB.landLocation;
                    valuePieWedge3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB));
                    valuePieWedge4 = pinDetail;
                }
                catch (Exception ex)
                {
                    // The log line carries the trace step and the order id next to the exception
                    // text.
                    Global.Logger?.LogError("Error7744221 at tracestep=" + traceStep.ToString(CultureInfo.InvariantCulture) + "FieldWorkOrderID=" + _FieldWorkOrderID + ":" + ex.ToString());
                }

                // These assignments sit outside the try, so the values are set whether or not the
                // try block completed. They hold either the built text or the Error defaults.
                Value1 = valuePieWedge1;
                OnNotifyPropertyChanged("Value1");

                Value2 = valuePieWedge2;
                OnNotifyPropertyChanged("Value2");

                Value3 = valuePieWedge3;
                OnNotifyPropertyChanged("Value3");

                Value4 = valuePieWedge4;
                OnNotifyPropertyChanged("Value4");

                // Loaded is set even after a failure, so a broken row is not reloaded on the next
                // Reload.
                Loaded = true;
            }
        }
    }
}
