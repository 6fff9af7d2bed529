/*
 * Builds the XML text for one field's variable-rate map report by joining strings.
 * VariableRateMapReportField holds a header, a footer, a list of zones and a list of soil tests.
 * Its toXML writes its own values and calls toXML on the header, the footer and each soil test in
 * turn, nesting their fragments inside a single Field element. Each zone carries acres, a yield
 * goal, five product values and a nutrient set, and the field holds averages for the same
 * quantities. Most text values go through ReportsHelper.CleanXML before insertion, and numbers are
 * turned into text with ToString.
 */
using RenraTec.Models;
using System.Collections.Generic;
namespace RenraTec.Reports
{
	/// <summary>
	/// Page-header data for the report, rendered as a PageHeader element.
	/// </summary>
	public class VariableRateMapReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public VariableRateMapReportHeader()
        {
        }

        /// <summary>
        /// Writes one child element per field, each line ending in a bare carriage return. FarmName
        /// and the two consultant lines pass through CleanXML, while ConsultantLogo and Date are
        /// inserted as they stand.
        /// </summary>
        public string toXML()
        {
            return "<PageHeader>\r" +
                "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>\r" +
                "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
                "\t<Date>" + Date + "</Date>\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
            "</PageHeader>\r";
        }
    }

    /// <summary>
    /// Report record for one field: scalar descriptions, map paths, product names, per-zone rows,
    /// field averages, notes and soil tests, all serialized by toXML into one Field element.
    /// </summary>
    public class VariableRateMapReportField
    {
        public VariableRateMapReportHeader Header;
        public VariableRateMapReportFooter Footer;
        
        public string FieldName;
        public string Acres;
        public string AcresGPS = "";

        public string Landlocation = "";

        public string CurrentCrop = "";
        public string CurrentCropYear = "";

        public string LastCrop = "";
        public string LastCropYear = "";

        public string LastCrop2 = "";
        public string LastCropYear2 = "";

        public string YieldGoal = "";

        public string VRMap1Path = "";
        public string VRLegend1Path = "";

        public string VRMap2Path = "";
        public string Map2Name = "";

        public string PrescriptionFileName = "";
        public string MachineController = "";

        public string Product1 = "";
        public string Product1Unit = "";

        public string Product2 = "";
        public string Product3 = "";
        public string Product4 = "";
        public string Product5 = "";

        /// <summary>
        /// Number of zones written by toXML, which reads Zones[0] through Zones[NumZones - 1], so
        /// it must not exceed Zones.Count. With the constructor's ten zones, any value from 0 to 10
        /// works, while 11 would throw ArgumentOutOfRangeException.
        /// </summary>
        public int NumZones = 10;
        public List<VariableRateMapReportFieldZone> Zones;

        public string YieldGoalAverage = "";
        /// <summary>
        /// Field-wide nutrient averages, written as the element names ending in AVG after the zone
        /// list.
        /// </summary>
        public NPKS_lbsPerAcre NutrientAverage = new NPKS_lbsPerAcre();
        public string ProteinGoal = "";
        public string Product1Avg = "";
        public string Product2Avg = "";
        public string Product3Avg = "";
        public string Product4Avg = "";
        public string Product5Avg = "";

        public List<VariableRateMapReportSoilTest> SoilTests;

        public string Notes = "";

        public string N1Title = "";
        public string N2Title = "";
        public string N3Title = "";

        /// <summary>
        /// Written as an integer in the SoilTestFormat element; this class does not interpret it.
        /// </summary>
        public int SoilTestFormat = 1;

        public string PrescriptionType = "";
        public string PercentOfFieldOff = "";

        public string YieldGoalUnits = "";
        public string AcresUnitHeading = "";
        public string AcresUnitHeadingShort = "";

        /// <summary>
        /// Creates the header, the footer, an empty soil-test list and ten zones, so toXML can
        /// index every zone up to the default NumZones without further setup.
        /// </summary>
        public VariableRateMapReportField()
        {
            SoilTests = new List<VariableRateMapReportSoilTest>();

            Header = new VariableRateMapReportHeader();
            Footer = new VariableRateMapReportFooter();
            Zones = new List<VariableRateMapReportFieldZone>();

            for (int i = 0; i < 10; i++)
            {
                // i+1 makes zone numbers one-based: the first pass gives 1 and the last gives 10.
                Zones.Add(new VariableRateMapReportFieldZone(i+1));
            }
        }

        /// <summary>
        /// Appends elements in a fixed order: header, footer, field values, zone rows, averages,
        /// notes and titles, soil tests, then type and unit values. The whole Field element is
        /// returned as one string.
        /// </summary>
        public string toXML()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            // AppendLine ends this opening tag with Environment.NewLine, while the appends below
            // end with a bare carriage return.
            s.AppendLine("<Field>");

            s.Append(Header.toXML());
            s.Append(Footer.toXML());

            s.Append("\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r");

            s.Append("\t<LandLocation>" + ReportsHelper.CleanXML(Landlocation) + "</LandLocation>\r");

            s.Append("\t<CurrentCrop>" + ReportsHelper.CleanXML(CurrentCrop) + "</CurrentCrop>\r");
            s.Append("\t<CurrentCropYear>" + ReportsHelper.CleanXML(CurrentCropYear) + "</CurrentCropYear>\r");

            s.Append("\t<LastCrop>" + ReportsHelper.CleanXML(LastCrop) + "</LastCrop>\r");
            s.Append("\t<LastCropYear>" + ReportsHelper.CleanXML(LastCropYear) + "</LastCropYear>\r");

            s.Append("\t<LastCrop2>" + ReportsHelper.CleanXML(LastCrop2) + "</LastCrop2>\r");
            s.Append("\t<LastCropYear2>" + ReportsHelper.CleanXML(LastCropYear2) + "</LastCropYear2>\r");

            s.Append("\t<Acres>" + ReportsHelper.CleanXML(Acres) + "</Acres>\r");
            s.Append("\t<AcresGPS>" + ReportsHelper.CleanXML(AcresGPS) + "</AcresGPS>\r");

            s.Append("\t<VRMap1Path>" + ReportsHelper.CleanXML(VRMap1Path) + "</VRMap1Path>\r");
            s.Append("\t<VRLegend1Path>" + ReportsHelper.CleanXML(VRLegend1Path) + "</VRLegend1Path>\r");

            s.Append("\t<VRMap2Path>" + ReportsHelper.CleanXML(VRMap2Path) + "</VRMap2Path>\r");
            s.Append("\t<Map2Name>" + ReportsHelper.CleanXML(Map2Name) + "</Map2Name>\r");

            s.Append("\t<PrescriptionFileName>" + ReportsHelper.CleanXML(PrescriptionFileName) + "</PrescriptionFileName>\r");
            s.Append("\t<MachineController>" + ReportsHelper.CleanXML(MachineController) + "</MachineController>\r");

            s.Append("\t<Product1>" + ReportsHelper.CleanXML(Product1) + "</Product1>\r");
            s.Append("\t<Product1Unit>" + ReportsHelper.CleanXML(Product1Unit) + "</Product1Unit>\r");

            s.Append("\t<Product2>" + ReportsHelper.CleanXML(Product2) + "</Product2>\r");
            s.Append("\t<Product3>" + ReportsHelper.CleanXML(Product3) + "</Product3>\r");
            s.Append("\t<Product4>" + ReportsHelper.CleanXML(Product4) + "</Product4>\r");
            s.Append("\t<Product5>" + ReportsHelper.CleanXML(Product5) + "</Product5>\r");

            s.Append("\t<NumZones>" + NumZones.ToString() + "</NumZones>\r");
            // PercentOfFieldOff is already a string, so ToString returns the same text.
            s.Append("\t<PercentOfFieldOff>" + PercentOfFieldOff.ToString() + "</PercentOfFieldOff>\r");

            s.Append("\t <ZoneProducts>");
            // Only the first NumZones entries are written. For example, with NumZones set to 4,
            // zones 5 to 10 stay in the list but are left out of the output.
            for (int i = 0; i < NumZones; i++)
            {
                VariableRateMapReportFieldZone z = Zones[i];
                s.Append("\t<ZoneProduct>");
                s.Append("\t<ZoneNum>" + ReportsHelper.CleanXML(z.ZoneName) + "</ZoneNum>\r");
                s.Append("\t<ZoneColor>" + ReportsHelper.CleanXML(z.ZoneColor) + "</ZoneColor>\r");
                s.Append("\t<ZoneAcres1>" + ReportsHelper.CleanXML(z.ZoneAcres) + "</ZoneAcres1>\r");
                s.Append("\t<ZoneYieldGoal1>" + ReportsHelper.CleanXML(z.ZoneYieldGoal) + "</ZoneYieldGoal1>\r");
                // The five ZoneProducts slots, indices 0 to 4, map to ZoneProduct1 through
                // ZoneProduct5, in line with Product1 through Product5 at field level.
                s.Append("\t<ZoneProduct1>" + ReportsHelper.CleanXML(z.ZoneProducts[0]) + "</ZoneProduct1>\r");
                s.Append("\t<ZoneProduct2>" + ReportsHelper.CleanXML(z.ZoneProducts[1]) + "</ZoneProduct2>\r");
                s.Append("\t<ZoneProduct3>" + ReportsHelper.CleanXML(z.ZoneProducts[2]) + "</ZoneProduct3>\r");
                s.Append("\t<ZoneProduct4>" + ReportsHelper.CleanXML(z.ZoneProducts[3]) + "</ZoneProduct4>\r");
                s.Append("\t<ZoneProduct5>" + ReportsHelper.CleanXML(z.ZoneProducts[4]) + "</ZoneProduct5>\r");

                // Zone nutrient values are turned into text with ToString and then passed through
                // CleanXML.
                s.Append("\t<N>" + ReportsHelper.CleanXML(z.npks.N.ToString()) + "</N>\r");
                s.Append("\t<P>" + ReportsHelper.CleanXML(z.npks.P.ToString()) + "</P>\r");
                s.Append("\t<K>" + ReportsHelper.CleanXML(z.npks.K.ToString()) + "</K>\r");

                s.Append("\t<S>" + ReportsHelper.CleanXML(z.npks.S.ToString()) + "</S>\r");
                s.Append("\t<Cu>" + ReportsHelper.CleanXML(z.npks.Cu.ToString()) + "</Cu>\r");
                s.Append("\t<B>" + ReportsHelper.CleanXML(z.npks.B.ToString()) + "</B>\r");
                s.Append("\t<Zn>" + ReportsHelper.CleanXML(z.npks.Zn.ToString()) + "</Zn>\r");
                s.Append("\t<Mn>" + ReportsHelper.CleanXML(z.npks.Mn.ToString()) + "</Mn>\r");
                s.Append("\t<Fe>" + ReportsHelper.CleanXML(z.npks.Fe.ToString()) + "</Fe>\r");
                s.Append("\t<Mg>" + ReportsHelper.CleanXML(z.npks.Mg.ToString()) + "</Mg>\r");
                s.Append("\t<Ca>" + ReportsHelper.CleanXML(z.npks.Ca.ToString()) + "</Ca>\r");
                // The micro-nutrient summary text comes from
                // NPKS_lbsPerAcre.GetMicroNutrientString.
                s.Append("\t<MicroNutrients>" + ReportsHelper.CleanXML(z.npks.GetMicroNutrientString()) + "</MicroNutrients>\r");

                s.Append("\t</ZoneProduct>");
            }
            s.Append("\t</ZoneProducts>");

            // YieldGoalAverage and YieldGoal are appended without passing through CleanXML.
            s.Append("\t<YieldGoalAVG>" + YieldGoalAverage + "</YieldGoalAVG>\r");
            s.Append("\t<YieldGoal>" + YieldGoal + "</YieldGoal>\r");
            s.Append("\t<P1AVG>" + ReportsHelper.CleanXML(Product1Avg) + "</P1AVG>\r");
            s.Append("\t<P2AVG>" + ReportsHelper.CleanXML(Product2Avg) + "</P2AVG>\r");
            s.Append("\t<P3AVG>" + ReportsHelper.CleanXML(Product3Avg) + "</P3AVG>\r");
            s.Append("\t<P4AVG>" + ReportsHelper.CleanXML(Product4Avg) + "</P4AVG>\r");
            s.Append("\t<P5AVG>" + ReportsHelper.CleanXML(Product5Avg) + "</P5AVG>\r");

            // Field-level nutrient averages use ToString directly, without CleanXML, unlike the
            // per-zone values above.
            s.Append("\t<NAVG>" + NutrientAverage.N.ToString() + "</NAVG>\r");
            s.Append("\t<PAVG>" + NutrientAverage.P.ToString() + "</PAVG>\r");
            s.Append("\t<KAVG>" + NutrientAverage.K.ToString() + "</KAVG>\r");
            s.Append("\t<SAVG>" + NutrientAverage.S.ToString() + "</SAVG>\r");
            s.Append("\t<CuAVG>" + NutrientAverage.Cu.ToString() + "</CuAVG>\r");
            s.Append("\t<BAVG>" + NutrientAverage.B.ToString() + "</BAVG>\r");
            s.Append("\t<ZnAVG>" + NutrientAverage.Zn.ToString() + "</ZnAVG>\r");
            s.Append("\t<MnAVG>" + NutrientAverage.Mn.ToString() + "</MnAVG>\r");
            s.Append("\t<FeAVG>" + NutrientAverage.Fe.ToString() + "</FeAVG>\r");
            s.Append("\t<MgAVG>" + NutrientAverage.Mg.ToString() + "</MgAVG>\r");
            s.Append("\t<CaAVG>" + NutrientAverage.Ca.ToString() + "</CaAVG>\r");
            s.Append("\t<MicroNutrientsAVG>" + ReportsHelper.CleanXML(NutrientAverage.GetMicroNutrientString()) + "</MicroNutrientsAVG>\r");
            s.Append("\t<Notes>" + ReportsHelper.CleanXML(Notes) + "</Notes>\r");
            
            s.Append("\t<N1Title>" + ReportsHelper.CleanXML(N1Title) + "</N1Title>\r");
            s.Append("\t<N2Title>" + ReportsHelper.CleanXML(N2Title) + "</N2Title>\r");
            s.Append("\t<N3Title>" + ReportsHelper.CleanXML(N3Title) + "</N3Title>\r");

            s.Append("<SoilTestFormat>" + SoilTestFormat.ToString() + "</SoilTestFormat>");

            s.Append("\t<SoilTests>\r");
            // Each soil test renders its own fragment. An empty list still produces the SoilTests
            // start and end tags with nothing between them.
            foreach (VariableRateMapReportSoilTest st in SoilTests)
            {
                s.Append(st.toXML());
            }
            s.Append("</SoilTests>\r");
            // These last four values go in without CleanXML and without a trailing carriage
            // return.
            s.Append("<PrescriptionType>" + PrescriptionType.ToString() + "</PrescriptionType>");
            s.Append("<YieldGoalUnits>" + YieldGoalUnits.ToString() + "</YieldGoalUnits>");
            s.Append("<AcresUnitHeading>" + AcresUnitHeading.ToString() + "</AcresUnitHeading>");
            s.Append("<AcresUnitHeadingShort>" + AcresUnitHeadingShort.ToString() + "</AcresUnitHeadingShort>");
            s.Append("</Field>\r");

            return s.ToString();
        }

    }

    /// <summary>
    /// One row of the zone table: number, colour, name, acres, yield goal, five product values and
    /// a nutrient set.
    /// </summary>
    public class VariableRateMapReportFieldZone
    {
        public string ZoneNum = "1";
        public string ZoneColor = "#FFFFFF";
        public string ZoneName = "#FFFFFF";
        public string ZoneAcres = "";
        public string ZoneYieldGoal = "";
        /// <summary>
        /// Five product values per zone, one for each field-level product column.
        /// </summary>
        public string[] ZoneProducts = new string[5];

        /// <summary>
        /// Each zone gets its own nutrient object, so editing one zone's values leaves the others
        /// unchanged.
        /// </summary>
        public NPKS_lbsPerAcre npks = new NPKS_lbsPerAcre();

        public VariableRateMapReportFieldZone(int zoneNum)
        {
            // Stores the number as text, so a zoneNum of 3 becomes "3".
            ZoneNum = zoneNum.ToString() ;

            // Fills all five product slots with empty strings, so every index toXML reads holds a
            // string rather than null.
            for (int i = 0; i < 5; i++)
            {
                ZoneProducts[i] = "";
            }
        }


    }

    /// <summary>
    /// Page-footer data for the report, rendered as a PageFooter element.
    /// </summary>
    public class VariableRateMapReportFooter
    {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public VariableRateMapReportFooter()
        {
        }

        /// <summary>
        /// ReportDate is written under the DatePrinted tag without CleanXML, while the two
        /// consultant lines are cleaned.
        /// </summary>
        public string toXML()
        {
            return "<PageFooter>\r" +
                "\t<DatePrinted>" + ReportDate + "</DatePrinted>\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
            "</PageFooter>\r";
        }
    }
}
