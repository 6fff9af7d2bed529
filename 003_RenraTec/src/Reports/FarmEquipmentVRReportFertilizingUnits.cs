/*
 * Represents one fertilizing unit entry in the fertilizer equipment VR report: a set of display
 * strings describing the unit plus a list of its tank-setting rows. FertilizerEquipmentVRReportXML
 * fills one instance per piece of equipment and later calls toXML. toXML writes the unit's own
 * fields, then hands each config row to FarmEquipmentVRReportFertilizingUnitConfigs.toXML, so the
 * fragments nest in list order.
 */
using System.Collections.Generic;
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmEquipmentVRReportFertilizingUnits
    {


        public string FertilizingUnitName = "";
        public string Manufacturer = "";
        public string Model = "";
        public string Operation = "";
        public string Controller = "";
        public string Metertype = "";
        public string Meterbrand = "";
        public string MeterModel = "";
        public string Applicatortype = "";
        public string Applicatorwidth = "";
        /// <summary>
        /// Holds the text "Yes" or "No" when filled by the fertilizer loader, not a boolean.
        /// </summary>
        public string SectionalControl = "";
        /// <summary>
        /// The constructor replaces the null initializer with an empty list, so callers can Add to
        /// it directly. A unit with no configs still yields an empty FertilizingUnitConfigs
        /// element.
        /// </summary>
        public List<FarmEquipmentVRReportFertilizingUnitConfigs> FertilizingUnitConfigs = null;

        public FarmEquipmentVRReportFertilizingUnits()
        {
            FertilizingUnitConfigs = new List<FarmEquipmentVRReportFertilizingUnitConfigs>();
        }


        /// <summary>
        /// Builds the fragment by string concatenation. Tag names carry a FertilizingUnit prefix
        /// that the field names lack, so Model is written as FertilizingUnitModel. The foreach
        /// throws if FertilizingUnitConfigs has been set back to null.
        /// </summary>
        public string toXML()
        {
            string x = "<FertilizingUnit>\r";
            x += "<FertilizingUnitName>" + ReportsHelper.CleanXML(FertilizingUnitName) + "</FertilizingUnitName>\r";
            x += "<FertilizingUnitManufacturer>" + ReportsHelper.CleanXML(Manufacturer) + "</FertilizingUnitManufacturer>\r";
            x += "<FertilizingUnitModel>" + ReportsHelper.CleanXML(Model) + "</FertilizingUnitModel>\r";
            x += "<FertilizingUnitOperation>" + ReportsHelper.CleanXML(Operation) + "</FertilizingUnitOperation>\r";
            x += "<FertilizingUnitController>" + ReportsHelper.CleanXML(Controller) + "</FertilizingUnitController>\r";
            x += "<FertilizingUnitMetertype>" + ReportsHelper.CleanXML(Metertype) + "</FertilizingUnitMetertype>\r";
            x += "<FertilizingUnitMeterbrand>" + ReportsHelper.CleanXML(Meterbrand) + "</FertilizingUnitMeterbrand>\r";
            x += "<FertilizingUnitMeterModel>" + ReportsHelper.CleanXML(MeterModel) + "</FertilizingUnitMeterModel>\r";
            x += "<FertilizingUnitApplicatortype>" + ReportsHelper.CleanXML(Applicatortype) + "</FertilizingUnitApplicatortype>\r";
            x += "<FertilizingUnitApplicatorwidth>" + ReportsHelper.CleanXML(Applicatorwidth) + "</FertilizingUnitApplicatorwidth>\r";
            x += "<FertilizingUnitSectionalControl>" + ReportsHelper.CleanXML(SectionalControl) + "</FertilizingUnitSectionalControl>\r";

            x += "<FertilizingUnitConfigs>\r";
            // Config rows are written in list order, which is the order the loader appended them.
            foreach (FarmEquipmentVRReportFertilizingUnitConfigs d in FertilizingUnitConfigs)
            {
                x += d.toXML();
            }
            x += "</FertilizingUnitConfigs>\r";
            x += "</FertilizingUnit>\r";
            return x;
        }
    }
}
