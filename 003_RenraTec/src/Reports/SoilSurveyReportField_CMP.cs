/*
 * Flattens one soil survey component into a report record and writes it out as XML. SetComponent
 * copies the component's own values and pulls the soil-name values from its SoilName object. It
 * pairs several codes with an _Formatted text, taken from the EntryClass of a SoilSurvey_Charts
 * lookup, and builds one SoilSurveyReportField_Layer per layer. Along the way it feeds the shared
 * SoilSurveyReportLegend with the slope and stone chart entries, and each layer adds its horizon
 * entries to the same legend. toXML should run after SetComponent, since before that it emits only
 * default values, and it nests each layer's XML inside a Layers element.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

using RenraTec.Sync;
using RenraTec.SoilSurvey;



namespace RenraTec.Reports
{
    public class SoilSurveyReportField_CMP
    {
        public SoilSurveyReportField_CMP()
        {

        }


        /// <summary>
        /// A null component returns at once, leaving every field at "" or 0 and Layers empty. The
        /// legend has no null check and must be supplied, because the slope and stone lookups
        /// always write to it.
        /// </summary>
        public void SetComponent(SoilSurvey_CMP_Obj_V1 component, SoilSurveyReportLegend legend)
        {
            if (component != null)
            {
                CMP = component.CMP;
                Percent = component.Percent;

                // Slope and stone are the only values registered in the legend at this level. The
                // soil-name codes below are formatted for the record but not added to the legend.
                Slope = component.Slope;
                var chart = SoilSurvey_Charts.Slope;
                var chartEntry = chart.GetTableEntry(component.Slope); //Make sure a chart entry is returned - even if its empty
                legend.AddToLegend(chart.ChartName, chart.ChartDescription, chartEntry.Category, chartEntry.Code, chartEntry.EntryClass, chartEntry.Description);

                Stone = component.Stone;
                chart = SoilSurvey_Charts.Stone;
                chartEntry = chart.GetTableEntry(component.Stone);
                legend.AddToLegend(chart.ChartName, chart.ChartDescription, chartEntry.Category, chartEntry.Code, chartEntry.EntryClass, chartEntry.Description);


                LOCSF = component.LOCSF;
                Province = component.Province;
                SoilCode = component.SoilCode;
                Modifier = component.Modifier;
                Profile = component.Profile;
                SoilID = component.SoilID;
                // CMPID becomes text here, so every field except CMP and Percent is held as a
                // string for toXML.
                CMPID = component.CMPID.ToString();

                // SoilName may be null. Each value read from it falls back to "" through ?. and
                // ??, which also covers a null field on a present object, so the chart lookups
                // below receive a string.
                var soilName_Object = component.SoilName;

                // Abbreviations in the soil name are expanded by SoilSurvey_SoilName_Manager
                // before storing, and a missing name is passed on as "".
                SoilName = SoilSurvey_SoilName_Manager.ReplaceSoilNameAbbreviations(soilName_Object?.SoilName ?? "");




                Kind = soilName_Object?.Kind ?? "";
                WaterTBL = soilName_Object?.WaterTBL ?? "";
                // Each _Formatted value is the EntryClass of the chart row found for the raw code.
                // The raw code is kept alongside it, so both reach the XML.
                WaterTBL_Formatted = SoilSurvey_Charts.WaterTable.GetTableEntry(WaterTBL).EntryClass;
                
                RootRestri = soilName_Object?.RootRestri ?? "";
                RootRestri_Formatted = SoilSurvey_Charts.RootRestriction.GetTableEntry(RootRestri).EntryClass;

                RestrType = soilName_Object?.RestrType ?? "";
                RestrType_Formatted = SoilSurvey_Charts.RootRestrictionType.GetTableEntry(RestrType).EntryClass;
                
                Drainage = soilName_Object?.Drainage ?? "";
                Drainage_Formatted = SoilSurvey_Charts.Drainage.GetTableEntry(Drainage).EntryClass;
                

                PMTex1 = soilName_Object?.PMTex1 ?? "";
                PMTex1_Formatted = SoilSurvey_Charts.PMTexture.GetTableEntry(PMTex1).EntryClass;
                
                PMTex2 = soilName_Object?.PMTex2 ?? "";
                PMTex2_Formatted = SoilSurvey_Charts.PMTexture.GetTableEntry(PMTex2).EntryClass;

                // PMTex3, PMChem2, PMChem3, MDep2 and MDep3, and the Order2, GGroup2 and SGroup2
                // values, are copied raw with no chart lookup.
                PMTex3 = soilName_Object?.PMTex3 ?? "";

                PMChem1 = soilName_Object?.PMChem1 ?? "";
                PMChem1_Formatted = SoilSurvey_Charts.Chem.GetTableEntry(PMChem1).EntryClass;

                PMChem2 = soilName_Object?.PMChem2 ?? "";
                PMChem3 = soilName_Object?.PMChem3 ?? "";

                MDep1 = soilName_Object?.MDep1 ?? "";
                MDep1_Formatted = SoilSurvey_Charts.ModeOfDeposition.GetTableEntry(MDep1).EntryClass;
                
                MDep2 = soilName_Object?.MDep2 ?? "";
                MDep3 = soilName_Object?.MDep3 ?? "";

                Order2 = soilName_Object?.Order2 ?? "";
                GGroup2 = soilName_Object?.GGroup2 ?? "";
                SGroup2 = soilName_Object?.SGroup2 ?? "";

                Order3 = soilName_Object?.Order3 ?? "";
                Order3_Formatted = SoilSurvey_Charts.SoilOrder.GetTableEntry(Order3).EntryClass;

                GGroup3 = soilName_Object?.GGroup3 ?? "";
                GGroup3_Formatted = SoilSurvey_Charts.SoilGreatGroup.GetTableEntry(GGroup3).EntryClass;
                
                SGroup3 = soilName_Object?.SGroup3 ?? "";
                // The subgroup lookup takes the already formatted great group as its first key,
                // along with the raw subgroup code, so GGroup3_Formatted must be assigned before
                // this line.
                SGroup3_Formatted = SoilSurvey_Charts.SGroup3.GetTableEntry(GGroup3_Formatted, SGroup3).EntryClass;


                //We have each layer and their horizon code
                if (soilName_Object != null)
                {
                    // Layers are built only when a soil-name object exists. Each one is filled
                    // through SetLayer, which adds its horizon codes to the same legend, and
                    // appended in the source's order. The list is not cleared first, so calling
                    // SetComponent again on the same object adds to the layers already there.
                    foreach (var layer in soilName_Object.Layers)
                    {
                        var layerObj = new SoilSurveyReportField_Layer();
                        layerObj.SetLayer(layer,legend);
                        Layers.Add(layerObj);
                    }
                }
            }
        }


        public short CMP;
        public short Percent;
        /// <summary>
        /// Filled only by SetComponent, in the order the soil-name object lists its layers.
        /// </summary>
        public List<SoilSurveyReportField_Layer> Layers = new List<SoilSurveyReportField_Layer>();

        /// <summary>
        /// Every string starts as "", so toXML writes empty elements instead of failing when
        /// SetComponent was never called or got a null component.
        /// </summary>
        public string Slope = "";
        public string Stone = "";
        public string LOCSF = "";
        public string Province = "";
        public string SoilCode = "";
        public string Modifier = "";
        public string Profile = "";
        public string SoilID = "";
        public string CMPID = "";

        
        public string SoilName = "";
        public string Kind = "";
        public string WaterTBL = "";
        public string WaterTBL_Formatted = "";
        public string RootRestri = "";
        public string RootRestri_Formatted = "";
        public string RestrType = "";
        public string RestrType_Formatted = "";
        public string Drainage = "";
        public string Drainage_Formatted = "";
        public string PMTex1 = "";
        public string PMTex1_Formatted = "";
        public string PMTex2 = "";
        public string PMTex2_Formatted= "";
        public string PMTex3 = "";
        public string PMChem1 = "";
        public string PMChem1_Formatted = "";
        public string PMChem2 = "";
        public string PMChem3 = "";
        public string MDep1 = "";
        public string MDep1_Formatted = "";
        public string MDep2 = "";
        public string MDep3 = "";
        public string Order2 = "";
        public string GGroup2 = "";
        public string SGroup2 = "";
        public string Order3 = "";
        public string Order3_Formatted = "";
        public string GGroup3 = "";
        public string GGroup3_Formatted = "";
        public string SGroup3 = "";
        public string SGroup3_Formatted = "";




        /// <summary>
        /// Builds a FieldComponent element with one child per field in a fixed order, followed by a
        /// Layers element holding each layer's Layer element. Field values go through XMLProperty
        /// for escaping. Layer XML is added with Append because each layer string already ends with
        /// a line break. For CMP 1 and Percent 60, the first children are &lt;CMP&gt;1&lt;/CMP&gt;
        /// and &lt;Percent&gt;60&lt;/Percent&gt;.
        /// </summary>
        public string toXML()
        {
            StringBuilder sb = new StringBuilder();



            sb.AppendLine("<FieldComponent>");

            sb.AppendLine(XMLProperty("CMP", CMP.ToString()));
            sb.AppendLine(XMLProperty("Percent", Percent.ToString()));

            sb.AppendLine(XMLProperty("Slope", Slope.ToString()));
            sb.AppendLine(XMLProperty("Stone", Stone.ToString()));
            sb.AppendLine(XMLProperty("LOCSF", LOCSF.ToString()));
            sb.AppendLine(XMLProperty("Province", Province.ToString()));
            sb.AppendLine(XMLProperty("SoilCode", SoilCode.ToString()));
            sb.AppendLine(XMLProperty("Modifier", Modifier.ToString()));
            sb.AppendLine(XMLProperty("Profile", Profile.ToString()));
            sb.AppendLine(XMLProperty("SoilID", SoilID.ToString()));
            sb.AppendLine(XMLProperty("CMPID", CMPID.ToString()));
            sb.AppendLine(XMLProperty("SoilName", SoilName.ToString()));
            sb.AppendLine(XMLProperty("Kind", Kind.ToString()));
            sb.AppendLine(XMLProperty("WaterTBL", WaterTBL.ToString()));
            sb.AppendLine(XMLProperty("WaterTBL_Formatted", WaterTBL_Formatted.ToString()));
            sb.AppendLine(XMLProperty("RootRestri", RootRestri.ToString()));
            sb.AppendLine(XMLProperty("RootRestri_Formatted", RootRestri_Formatted.ToString()));
            sb.AppendLine(XMLProperty("RestrType", RestrType.ToString()));
            sb.AppendLine(XMLProperty("RootRestri_Formatted", RestrType_Formatted.ToString()));
            sb.AppendLine(XMLProperty("Drainage", Drainage.ToString()));
            sb.AppendLine(XMLProperty("Drainage_Formatted", Drainage_Formatted.ToString()));
            sb.AppendLine(XMLProperty("PMTex1", PMTex1.ToString()));
            sb.AppendLine(XMLProperty("PMTex1_Formatted", PMTex1_Formatted.ToString()));
            sb.AppendLine(XMLProperty("PMTex2", PMTex2.ToString()));
            sb.AppendLine(XMLProperty("PMTex2_Formatted", PMTex2_Formatted.ToString()));
            sb.AppendLine(XMLProperty("PMTex3", PMTex3.ToString()));
            sb.AppendLine(XMLProperty("PMChem1", PMChem1.ToString()));
            sb.AppendLine(XMLProperty("PMChem1_Formatted", PMChem1_Formatted.ToString()));
            sb.AppendLine(XMLProperty("PMChem2", PMChem2.ToString()));
            sb.AppendLine(XMLProperty("PMChem3", PMChem3.ToString()));
            sb.AppendLine(XMLProperty("MDep1", MDep1.ToString()));
            sb.AppendLine(XMLProperty("MDep1_Formatted", MDep1_Formatted.ToString()));
            sb.AppendLine(XMLProperty("MDep2", MDep2.ToString()));
            sb.AppendLine(XMLProperty("MDep3", MDep3.ToString()));
            sb.AppendLine(XMLProperty("Order2", Order2.ToString()));
            sb.AppendLine(XMLProperty("GGroup2", GGroup2.ToString()));
            sb.AppendLine(XMLProperty("SGroup2", SGroup2.ToString()));
            sb.AppendLine(XMLProperty("Order3", Order3.ToString()));
            sb.AppendLine(XMLProperty("Order3_Formatted", Order3_Formatted.ToString()));
            sb.AppendLine(XMLProperty("GGroup3", GGroup3.ToString()));
            sb.AppendLine(XMLProperty("GGroup3_Formatted", GGroup3_Formatted.ToString()));
            sb.AppendLine(XMLProperty("SGroup3", SGroup3.ToString()));
            sb.AppendLine(XMLProperty("SGroup3_Formatted", SGroup3_Formatted.ToString()));
                

            // The Layers element is written even when the list is empty, giving an empty open and
            // close pair.
            sb.AppendLine("\t<Layers>");
            foreach (var layer in Layers)
            {
                sb.Append(layer.toXML());
            }
            sb.AppendLine("\t</Layers>");

            sb.AppendLine("</FieldComponent>");

            return sb.ToString();
        }




        /// <summary>
        /// Wraps a value in an element named by name. For example, ("Kind", v) gives
        /// &lt;Kind&gt;v&lt;/Kind&gt; with v passed through ReportsHelper.CleanXML. The name itself
        /// is not escaped, so only literal tag names should be passed.
        /// </summary>
        string XMLProperty(string name, string value)
        {
            return string.Format("<{0}>{1}</{0}>", name, ReportsHelper.CleanXML(value));
        }



    }
}
