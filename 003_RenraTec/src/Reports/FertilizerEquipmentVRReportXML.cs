/*
 * Builds the data document for one farm's fertilizer equipment VR report, and LoadReport must run
 * before toXML. LoadReport sets the header logo and farm name and the footer from the user's
 * contact. It then creates one FarmEquipmentVRReportFertilizingUnits entry per fertilizer
 * applicator, copying the fertilizing unit details and adding one config row per tank setting
 * through LoadFertilizerUnitConfigInfo. toXML writes the declaration and a Report root holding the
 * header, the footer, and a FertilizingUnits element with each unit's fragment in load order.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace RenraTec.Reports
{
       /*
        * Report is sorted by Fertilizing Units:
        *   FarmEquipmentVRReportHeader
        *       FertilizingUnit1
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *       FertilizingUnit2
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *   
        *   
        *   FarmEquipmentVRReportFooter
        *   
        *   
        *   
        */

    public class FertilizerEquipmentVRReportXML : GenericReport
    {
        public FertilizerEquipmentVRReportHeader Header;

        /// <summary>
        /// Created empty by the constructor; entries follow the order in which
        /// farm.IFertilizerApplicators yields them.
        /// </summary>
        public List<FarmEquipmentVRReportFertilizingUnits> FertilizingUnits = null;

        public FertilizerEquipmentVRReportFooter Footer;

        public FertilizerEquipmentVRReportXML()
                : base()
        {
            FertilizingUnits = new List<FarmEquipmentVRReportFertilizingUnits>();
            Header = new FertilizerEquipmentVRReportHeader();
            Footer = new FertilizerEquipmentVRReportFooter();
            xslFileName = "";
            ReportName = "FertilizerEquipmentVRReport";
            xslIsGenerated = false;
            xslFileResources.Add("FarmEquipmentVRReport/FertilizerEquipmentReport/FarmEquipmentVRReportFertilizingUnits.xsl");

        } // FertilizerEquipmentVRReportXML
        /// <summary>
        /// Output order is header, footer, then units. The constructor already created the header
        /// and footer, so only the units list depends on LoadReport.
        /// </summary>
        public override string toXML()
        {
            string x = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            x += "<Report>\r";
            x += Header.toXML();
            x += Footer.toXML();
            x += "<FertilizingUnits>";
            foreach (FarmEquipmentVRReportFertilizingUnits u in FertilizingUnits)
            {
                x += u.toXML();
            }
            x += "</FertilizingUnits>";
            x += "</Report>\r";
            return x;
        }



        /// <summary>
        /// Appends to FertilizingUnits on each call, so loading twice on one instance repeats every
        /// unit.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IFarm farm, IClientDeviceUser clientDeviceUser)
        {

            // set the values that can be filled in when opening a farm
            DataContext = dataContext;



            IContact consultant = clientDeviceUser.IContact();


            IFileReference consultantLogoFileReference = consultant.ILogoFileReference();
            if ((consultantLogoFileReference != null) && consultantLogoFileReference.ExistsInDatabase)
            {
                Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(TempDirectoryPath);

            }
            // A logo reference that is missing, not stored, or whose copy left no file falls back
            // to the placeholder JPG, because File.Exists is false for both null and absent paths.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }

            // Backslashes become forward slashes, so C:\temp\logo.jpg turns into C:/temp/logo.jpg.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.FarmName = farm.FarmName;

            //Footer stuff
            Footer.DatePrinted = System.DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;


            //get the fertilizing units
            foreach (IEquipment fu in farm.IFertilizerApplicators())
            {
                // One entry is made per applicator, named after the equipment. It is added even
                // when the equipment has no fertilizing units, in which case only the name is
                // filled.
                FarmEquipmentVRReportFertilizingUnits fertilizerUnitInfo = new FarmEquipmentVRReportFertilizingUnits();
                fertilizerUnitInfo.FertilizingUnitName = fu.EquipmentName;


                //god this is not a good way to do this, but you shouldn't have more than one fertilizer unit for a piece of equipment
                foreach (IFertilizingUnit fertilizingUnit in fu.IFertilizingUnits())
                {

                    // When an equipment has several fertilizing units, each pass overwrites these
                    // fields, so the last unit's values remain. Config rows from every unit keep
                    // accumulating in the same entry's list.
                    fertilizerUnitInfo.Manufacturer = fertilizingUnit.Manufacturer;
                    fertilizerUnitInfo.Model = fertilizingUnit.Model;
                    fertilizerUnitInfo.Operation = fertilizingUnit.FertilizerOperation;
                    fertilizerUnitInfo.Controller = fertilizingUnit.MachineControllerName;
                    fertilizerUnitInfo.Metertype = fertilizingUnit.MeterType;
                    fertilizerUnitInfo.Meterbrand = fertilizingUnit.MeterBrand;
                    fertilizerUnitInfo.MeterModel = fertilizingUnit.MeterModel;
                    fertilizerUnitInfo.Applicatortype = fertilizingUnit.ApplicatorType;
                    // Plain ToString is used, so the width's text follows its type and the current
                    // culture.
                    fertilizerUnitInfo.Applicatorwidth = fertilizingUnit.ApplicatorWidth.ToString();
                    // The boolean is turned into the text "No" or "Yes" for the report.
                    if (!fertilizingUnit.SectionalControl)
                    {
                        fertilizerUnitInfo.SectionalControl = "No";
                    }
                    else
                    {
                        fertilizerUnitInfo.SectionalControl = "Yes";
                    }
                    // Adds this unit's tank rows to the same entry that holds the fields set
                    // above.
                    LoadFertilizerUnitConfigInfo(fertilizingUnit, fertilizerUnitInfo );
                }

                // Added only after all fertilizing units of the equipment have been processed.
                FertilizingUnits.Add(fertilizerUnitInfo);
            }

        }


        /// <summary>
        /// Gets the data elements needed to pass to the XSLT and loads them in the FarmEquipmentVRReportFertilizingUnitConfigs class.--Tank config info
        /// </summary>
        /// <param name="fertilizingUnit">the fertilizing unit whose configs are read</param>
        /// <param name="fertilizingunit">the report unit the configs are added to</param>
        private void LoadFertilizerUnitConfigInfo(IFertilizingUnit fertilizingUnit, FarmEquipmentVRReportFertilizingUnits fertilizingunit)
        {



            // Each config of the unit becomes one row, appended in enumeration order. Nothing is
            // cleared first, so rows from several units of one equipment end up together.
            foreach(IFertilizingUnitConfig fertilizerunitconfig in fertilizingUnit.IFertilizingUnitConfigs())
            {
                FarmEquipmentVRReportFertilizingUnitConfigs fertilizingUnitConfigInfo = new FarmEquipmentVRReportFertilizingUnitConfigs();
                // Product, min and max strings are copied unchanged; only the two percentages are
                // reformatted.
                fertilizingUnitConfigInfo.Tank1product = fertilizerunitconfig.Tank1Product;
                fertilizingUnitConfigInfo.Tank1min = fertilizerunitconfig.Tank1Min;
                fertilizingUnitConfigInfo.Tank1max = fertilizerunitconfig.Tank1Max;
                fertilizingUnitConfigInfo.Tank2product = fertilizerunitconfig.Tank2Product;
                fertilizingUnitConfigInfo.Tank2min = fertilizerunitconfig.Tank2Min;
                fertilizingUnitConfigInfo.Tank2max = fertilizerunitconfig.Tank2Max;
                // Appends a percent sign after plain ToString, so 40 becomes "40%".
                fertilizingUnitConfigInfo.Tank1productpct = fertilizerunitconfig.Tank1ProductPct.ToString() + "%";
                fertilizingUnitConfigInfo.Tank2productpct = fertilizerunitconfig.Tank2ProductPct.ToString() + "%";

                fertilizingunit.FertilizingUnitConfigs.Add(fertilizingUnitConfigInfo);
            }


        }

    }
}
