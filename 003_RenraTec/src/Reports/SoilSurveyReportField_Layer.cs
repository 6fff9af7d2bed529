/*
 * Turns one soil layer into report text fields and writes them out as a Layer XML element.
 * SetLayer copies depths and horizon codes, and registers the horizon master code and each single
 * horizon suffix in the shared legend. It also formats the particle-size percentages, derives a
 * texture class and an organic matter figure, and stores the other lab values as text. toXML then
 * writes every field in a fixed order, and SoilSurveyReportField_CMP appends its output inside a
 * Layers element.
 */
using System;
using System.Text;

using RenraTec.Sync;
using RenraTec.SoilSurvey;

namespace RenraTec.Reports
{
    public class SoilSurveyReportField_Layer
    {
        public SoilSurveyReportField_Layer()
        {
        }

        /// <summary>
        /// A null layer leaves every field at "" and adds nothing to the legend.
        /// </summary>
        public void SetLayer(SoilSurvey_SoilLayer_Obj_V1 layer, SoilSurveyReportLegend legend)
        {
            if (layer != null)
            {
                LayerNo = layer.LayerNo;
                UpperDepth = layer.UDepth.ToString();
                LowerDepth = layer.LDepth.ToString();


                HZNMAS = layer.HznMas;
                var chart = SoilSurvey_Charts.HorizonMasterCode;
                var chartEntry = chart.GetTableEntry(layer.HznMas);
                legend.AddToLegend(chart.ChartName, chart.ChartDescription, chartEntry.Category, chartEntry.Code, chartEntry.EntryClass, chartEntry.Description);

                //NOTE this has to be broken down to single suffixes
                chart = SoilSurvey_Charts.HznSuf;
                // Each suffix piece gets its own lookup and legend entry, so a suffix string made
                // of several pieces can add several entries under the one chart.
                foreach (var suffixSingle in SoilSurvey_Chart_HznSuf.HznSuf_To_Suffixes(layer.HznSuf))
                {
                    chartEntry = chart.GetTableEntry(suffixSingle);
                    legend.AddToLegend(chart.ChartName, chart.ChartDescription, chartEntry.Category, chartEntry.Code, chartEntry.EntryClass, chartEntry.Description);
                }
                
                // HZNSUF keeps the whole suffix string, not the split pieces.
                HZNSUF = layer.HznSuf;

                // -9 marks a missing percentage: -9 becomes "N/A", while 35 becomes "35%".
                VFSand_Formatted = layer.VFSand == -9 ? "N/A" : $"{layer.VFSand}%";
                TSand_Formatted = layer.TSand == -9 ? "N/A" : $"{layer.TSand}%";
                TSilt_Formatted = layer.TSilt == -9 ? "N/A" : $"{layer.TSilt}%";
                TClay_Formatted = layer.TClay == -9 ? "N/A" : $"{layer.TClay}%";

                // Texture is derived only when sand, silt and clay are all present; if any of them
                // is -9, it stays "". The three values are passed to SoilTextureTriangle as
                // doubles, so 40, 40 and 20 become 40.0, 40.0 and 20.0.
                if (layer.TSand != -9 && layer.TSilt != -9 && layer.TClay != -9)
                {
                    Texture = SoilTextureTriangle.GetTexture(Convert.ToDouble(layer.TSand), Convert.ToDouble(layer.TSilt), Convert.ToDouble(layer.TClay)).Texture;
                }

                OrgCarb = layer.Orgcarb.ToString();
                // Organic matter is organic carbon times 1.72, formatted to at most one decimal
                // place. For example, 2 gives 3.44, shown as "3.4"; 1.5 gives 2.58, shown as
                // "2.6"; and 0 gives "0".
                OrgMatter = (layer.Orgcarb * 1.72).ToString("0.#");





                // The remaining lab values are stored as their plain ToString text.
                PHCA = layer.PHCA.ToString();
                PH2 = layer.PH2.ToString();

                CEC = layer.CEC.ToString();

                KSat = layer.KSat.ToString();
                BD = layer.BD.ToString();
                EC = layer.EC.ToString();

                CACO3 = layer.CACO3.ToString();

            }
        }


        public string LayerNo = "";
        public string UpperDepth = "";
        public string LowerDepth = "";

        public string HZNMAS = "";
        public string HZNSUF = "";


        public string VFSand_Formatted = "";
        public string TSand_Formatted = "";
        public string TSilt_Formatted = "";
        public string TClay_Formatted = "";
        public string Texture = "";

        public string OrgCarb = "";
        public string OrgMatter = "";
        public string PHCA = "";
        public string PH2 = "";
        public string CEC = "";
        public string KSat = "";
        public string BD = "";
        public string EC = "";
        public string CACO3 = "";


        /// <summary>
        /// Writes a Layer element with one child per field in a fixed order, each escaped by
        /// XMLProperty. The result ends with a line break, which the component relies on when it
        /// appends layers.
        /// </summary>
        public string toXML()
        {
            StringBuilder sb = new StringBuilder();



            sb.AppendLine("<Layer>");

            sb.AppendLine(XMLProperty("LayerNo", LayerNo));
            sb.AppendLine(XMLProperty("UpperDepth", UpperDepth));
            sb.AppendLine(XMLProperty("LowerDepth", LowerDepth));

            sb.AppendLine(XMLProperty("HZNMAS", HZNMAS));
            sb.AppendLine(XMLProperty("HZNSUF", HZNSUF));

            sb.AppendLine(XMLProperty("VFSand_Formatted", VFSand_Formatted));
            sb.AppendLine(XMLProperty("TSand_Formatted", TSand_Formatted));
            sb.AppendLine(XMLProperty("TSilt_Formatted", TSilt_Formatted));
            sb.AppendLine(XMLProperty("TClay_Formatted", TClay_Formatted));
            sb.AppendLine(XMLProperty("Texture", Texture));

            sb.AppendLine(XMLProperty("OrgCarb", OrgCarb));
            sb.AppendLine(XMLProperty("OrgMatter", OrgMatter));
            sb.AppendLine(XMLProperty("PHCA", PHCA));
            sb.AppendLine(XMLProperty("PH2", PH2));
            sb.AppendLine(XMLProperty("CEC", CEC));
            sb.AppendLine(XMLProperty("KSat", KSat));
            sb.AppendLine(XMLProperty("BD", BD));
            sb.AppendLine(XMLProperty("EC", EC));
            sb.AppendLine(XMLProperty("CACO3", CACO3));

            sb.AppendLine("</Layer>");

            return sb.ToString();
        }

        /// <summary>
        /// Same wrapping as the component's XMLProperty: the tag name is used as given and only the
        /// value is escaped.
        /// </summary>
        string XMLProperty(string name, string value)
        {
            return string.Format("<{0}>{1}</{0}>", name, ReportsHelper.CleanXML(value));
        }


    }
}
