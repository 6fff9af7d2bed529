/*
 * Fills one row of the completed field work order list. Reload looks up the order, its field,
 * field operations and crop planting, then sets Title, a date range, the land location, the crops
 * and a product list. Each value raises its own PropertyChanged event right after it is assigned,
 * so bound views refresh one value at a time. The date range comes from the order's field
 * operations and falls back to the order date when there are none. Loaded is set only after every
 * value has been built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BelroVan
{
    //used on Completed Field Work Order List
    public class CRCell_LazyLoader_CompletedFieldWorkOrderListCell : CRCell_LazyLoader, INotifyPropertyChanged
    {

        /// <summary>
        /// This is the work order id. It is looked up in Global.navigationState.userDatabase on the
        /// first Reload.
        /// </summary>
        private String _FieldWorkOrderID = "";

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for memberName. Reload passes each property name explicitly;
        /// CallerMemberName fills the name in only when it is omitted.
        /// </summary>
        protected void OnNotifyPropertyChanged([CallerMemberName] String memberName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(memberName));
        }

        public CRCell_LazyLoader_CompletedFieldWorkOrderListCell(String FieldWorkOrderID)
        {

            _FieldWorkOrderID = FieldWorkOrderID;

        }

        public override void Reload()
        {

            if (Loaded == false)
            {

                FieldWorkOrderDB fieldWorkOrderDB = FieldWorkOrderDB_Manager.getFieldWorkOrder(_FieldWorkOrderID, Global.navigationState.userDatabase);

                FieldDB fieldDB = FieldWorkOrderDB_Manager.FieldDB(fieldWorkOrderDB);

                //determine the start and end dates which is based on dates entered on the FieldOperation records
                DateTime startDate = DateTime.MaxValue;
                // endDate starts at the order date and startDate at DateTime.MaxValue. With no
                // operations, the clamp below therefore makes both equal to the order date.
                DateTime endDate = fieldWorkOrderDB.workOrderDate;

                List<FieldOperationDB> fieldOperations = FieldWorkOrderDB_Manager.FieldOperations(fieldWorkOrderDB);
                if (fieldOperations.Count > 0)
                {
                    // When operations exist, the maximum is seeded from the first operation's end.
                    // This way an order date later than every operation cannot become the end of
                    // the range.
                    endDate = fieldOperations.ElementAt(0).endTimeStamp;
                }

                // The loop takes the latest end and the earliest start. For example, operations
                // covering days 2 to 4 and days 1 to 3 give start day 1 and end day 4.
                foreach (FieldOperationDB f in fieldOperations)
                {
                    if (f.endTimeStamp > endDate)
                    {
                        endDate = f.endTimeStamp;
                    }
                    if (f.startTimeStamp < startDate)
                    {
                        startDate = f.startTimeStamp;
                    }
                }

                //if we couldn't determine the the start date then use the end date
                if (endDate < startDate)
                {

                    // This handles two cases: no operations at all (start is still MaxValue), and
                    // an earliest start that falls after the latest end. In both, the range
                    // collapses to the end date.
                    startDate = endDate;

                }

                Title = fieldDB.fieldName;
                OnNotifyPropertyChanged("Title");

                //Value1 is the date range
                string startDateString = ObvaTraDateTime.toObvaTraDateStringWithYear(startDate.ToLocalTime());
                string endDateString = ObvaTraDateTime.toObvaTraDateStringWithYear(endDate.ToLocalTime());

                // The check compares formatted local dates. If start and end show the same day,
                // only one date is displayed; otherwise the range helper builds the text.
                if (startDateString == endDateString)
                {
                    Value1 = endDateString;
                }
                else
                {
                    Value1 = ObvaTraDateTime.toObvaTraDateRangeStringWithYear(startDate.ToLocalTime(), endDate.ToLocalTime());
                }
                OnNotifyPropertyChanged("Value1");

                Value2 = fieldDB.landLocation;
                OnNotifyPropertyChanged("Value2");

                Value3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB));
                OnNotifyPropertyChanged("Value3");

                //build Value4 which contains products
                String value4 = "";
                // Unlike the batch list, only names are shown here, joined by a bare comma. A null
                // fertilizer or blend lookup still adds an entry, the placeholder {Fertilizer} or
                // {Blend}, so there is one entry per record.
                if (fieldWorkOrderDB.isSeedWorkOrder || fieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerDB_List = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderDB);
                    foreach (FieldWorkOrderFertilizerDB fs in fieldWorkOrderFertilizerDB_List)
                    {
                        if (value4 != "")
                        {
                            value4 = value4 + ",";
                        }
                        FertilizerDB f = FieldWorkOrderFertilizerDB_Manager.Fertilizer(fs);
                        if (f != null)
                        {
                            value4 = value4 + f.fertilizerName;
                        }
                        else
                        {
                            value4 = value4 + "{Fertilizer}";
                        }
                    }

                    List<FieldWorkOrderBlendDB> fieldWorkOrderBlendDB_List = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderDB);
                    foreach (FieldWorkOrderBlendDB fs in fieldWorkOrderBlendDB_List)
                    {
                        if (value4 != "")
                        {
                            value4 = value4 + ",";
                        }
                        BlendDB f = FieldWorkOrderBlendDB_Manager.Blend(fs);
                        if (f != null)
                        {
                            value4 = value4 + f.description;
                        }
                        else
                        {
                            value4 = value4 + "{Blend}";
                        }
                    }
                }
                // Spray entries are separated by a comma and a space and appended after any seed
                // or fertilizer names. Each takes the form herbicide (rate rateType), with
                // rateType added only when it is non-empty.
                if (fieldWorkOrderDB.isSprayWorkOrder)
                {
                    foreach (FieldWorkOrderProductDB s in FieldWorkOrderDB_Manager.Products(fieldWorkOrderDB))
                    {
                        if (value4 != "")
                        {
                            value4 = value4 + ", ";
                        }
                        value4 = value4 + s.herbicide + " (" + s.rate;
                        if (s.rateType != null && s.rateType.Equals("") == false)
                        {
                            value4 = value4 + " " + s.rateType;
                        }
                        value4 = value4 + ")";
                    }
                }
                // A field work order replaces the whole list with the first entry's type. The
                // earlier text is kept only when there are no entries.
                if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkDB_List = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderDB);
                    if (fieldWorkOrderFieldWorkDB_List.Count > 0)
                    {
                        value4 = fieldWorkOrderFieldWorkDB_List[0].fieldWorkType;
                    }
                }

                Value4 = value4;
                OnNotifyPropertyChanged("Value4");

                // Reached only when every step above succeeded. An exception leaves Loaded false,
                // so the next Reload starts over from scratch.
                Loaded = true;

            }

        }
    }
}
