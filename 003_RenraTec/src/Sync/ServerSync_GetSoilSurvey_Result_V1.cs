/*
 * Defines the soil survey response as a tree: the result holds polygons, each polygon holds
 * components, each component holds one soil name, and each soil name holds its layers. Only the
 * top result class opts in to JSON by attribute; the inner classes have none, so Json.NET writes
 * every public property of them. Each constructor sets strings to empty and lists to new empty
 * lists, so a new or partly filled object has no null members until something assigns null.
 * Building one component therefore also builds a soil name and its empty layer list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace RenraTec.Sync
{
    /// <summary>
    /// OptIn limits the JSON to Success, PolyID and Polygons, the three marked members.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilSurvey_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public int PolyID { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can iterate it even when the JSON has no Polygons
        /// member.
        /// </summary>
        [JsonProperty]
        public List<SoilSurvey_Polygon_Obj_V1> Polygons { get; set; } = new List<SoilSurvey_Polygon_Obj_V1>();
    }

    public class SoilSurvey_CMP_Obj_V1
    {
        public int PolyID { get; set; }
        /// <summary>
        /// CMP and Percent are short, so neither can hold a value above 32767.
        /// </summary>
        public short CMP { get; set; }
        public short Percent { get; set; }
        public string Slope { get; set; }
        public string Stone { get; set; }
        public string LOCSF { get; set; }
        /// <summary>
        /// SoilID, Province, SoilCode, Modifier and Profile recur in the soil name and layer
        /// classes, so each level carries these values itself rather than reading them from its
        /// parent.
        /// </summary>
        public string Province { get; set; }
        public string SoilCode { get; set; }
        public string Modifier { get; set; }
        public string Profile { get; set; }
        public string SoilID { get; set; }
        public int CMPID { get; set; }
        /// <summary>
        /// Never null after construction: the constructor builds an empty soil name, which in turn
        /// builds an empty layer list.
        /// </summary>
        public SoilSurvey_SoilName_Obj_V1 SoilName { get; set; }
        public SoilSurvey_CMP_Obj_V1()
        {
            PolyID = 0;
            CMP = 0;
            Percent = 0;
            Slope = "";
            Stone = "";
            LOCSF = "";
            Province = "";
            SoilCode = "";
            Modifier = "";
            Profile = "";
            SoilID = "";
            CMPID = 0;
            SoilName = new SoilSurvey_SoilName_Obj_V1();
        }
    }

    /// <summary>
    /// Pairs a citation with a list of polygons; the constructor sets the citation text on every
    /// new instance, and the public setter lets a caller replace it.
    /// </summary>
    public class SoilSurvey_Obj_V1
    {
        public string Citation { get; set; }
        public List<SoilSurvey_Polygon_Obj_V1> Polygons { get; set; }

        public SoilSurvey_Obj_V1()
        {
            Citation = "Soil Landscapes of Canada Working Group, 2011. Soil Landscapes of Canada version 3.2." +
                        "Agriculture and Agri-Food Canada.";
            Polygons = new List<SoilSurvey_Polygon_Obj_V1>();
        }
    }

    /// <summary>
    /// One survey polygon: its ID, Area and Perimeter as doubles starting at zero, its components,
    /// and its Shape as a string.
    /// </summary>
    public class SoilSurvey_Polygon_Obj_V1
    {
        public int PolyID { get; set; }
        public double Area { get; set; }
        public double Perimeter { get; set; }
        public List<SoilSurvey_CMP_Obj_V1> Components { get; set; }
        public string Shape { get; set; }


        public SoilSurvey_Polygon_Obj_V1()
        {
            PolyID = 0;
            Area = 0;
            Perimeter = 0;
            // An empty list rather than null, so a polygon with no components iterates as zero
            // items.
            Components = new List<SoilSurvey_CMP_Obj_V1>();
            Shape = "";
        }
    }

    /// <summary>
    /// One layer of a soil, with the same SoilID, Province, SoilCode, Modifier and Profile fields
    /// as the soil name, whole-number measures as short and Orgcarb, PHCA, PH2, KSat and BD as
    /// double.
    /// </summary>
    public class SoilSurvey_SoilLayer_Obj_V1
    {
        public string SoilID { get; set; }
        public string Province { get; set; }
        public string SoilCode { get; set; }
        public string Modifier { get; set; }
        public string Profile { get; set; }
        /// <summary>
        /// LayerNo is a string, so sorting layers by it gives text order: "10" comes before "2".
        /// </summary>
        public string LayerNo { get; set; }
        /// <summary>
        /// UDepth and LDepth are short, so each fits only from -32768 to 32767; both start at zero.
        /// </summary>
        public short UDepth { get; set; }
        public short LDepth { get; set; }
        public string HznLit { get; set; }
        public string HznMas { get; set; }
        public string HznSuf { get; set; }
        public string HznMod { get; set; }
        public short Cofrag { get; set; }
        public string DOMSand { get; set; }
        public short VFSand { get; set; }
        public short TSand { get; set; }
        public short TSilt { get; set; }
        public short TClay { get; set; }
        /// <summary>
        /// The double fields start at 0 like the shorts, so an unset value can't be told from a
        /// measured zero.
        /// </summary>
        public double Orgcarb { get; set; }
        public double PHCA { get; set; }
        public double PH2 { get; set; }
        public short Bases { get; set; }
        public short CEC { get; set; }
        public double KSat { get; set; }
        public short KP0 { get; set; }
        public short KP10 { get; set; }
        public short KP33 { get; set; }
        public short KP1500 { get; set; }
        public double BD { get; set; }
        public short EC { get; set; }
        public short CACO3 { get; set; }
        public short Vonpost { get; set; }
        public short Wood { get; set; }

        public SoilSurvey_SoilLayer_Obj_V1()
        {
            SoilID = "";
            Province = "";
            SoilCode = "";
            Modifier = "";
            Profile = "";
            LayerNo = "";
            UDepth = 0;
            LDepth = 0;
            HznLit = "";
            HznMas = "";
            HznSuf = "";
            HznMod = "";
            Cofrag = 0;
            DOMSand = "";
            VFSand = 0;
            TSand = 0;
            TSilt = 0;
            TClay = 0;
            Orgcarb = 0;
            PHCA = 0;
            PH2 = 0;
            Bases = 0;
            CEC = 0;
            KSat = 0;
            KP0 = 0;
            KP10 = 0;
            KP33 = 0;
            KP1500 = 0;
            BD = 0;
            EC = 0;
            CACO3 = 0;
            Vonpost = 0;
            Wood = 0;
        }
    }

    /// <summary>
    /// The soil name held by each component, with its text fields, all starting empty, and its list
    /// of layers.
    /// </summary>
    public class SoilSurvey_SoilName_Obj_V1
    {
        public string SoilID { get; set; }
        public string Province { get; set; }
        public string SoilCode { get; set; }
        public string Modifier { get; set; }
        public string Profile { get; set; }
        public string SoilName { get; set; }
        public string Kind { get; set; }
        public string WaterTBL { get; set; }
        public string RootRestri { get; set; }
        public string RestrType { get; set; }
        public string Drainage { get; set; }
        public string PMTex1 { get; set; }
        public string PMTex2 { get; set; }
        public string PMTex3 { get; set; }
        public string PMChem1 { get; set; }
        public string PMChem2 { get; set; }
        public string PMChem3 { get; set; }
        public string MDep1 { get; set; }
        public string MDep2 { get; set; }
        public string MDep3 { get; set; }
        public string Order2 { get; set; }
        public string GGroup2 { get; set; }
        public string SGroup2 { get; set; }
        public string Order3 { get; set; }
        public string GGroup3 { get; set; }
        public string SGroup3 { get; set; }
        public List<SoilSurvey_SoilLayer_Obj_V1> Layers { get; set; }

        public SoilSurvey_SoilName_Obj_V1()
        {
            SoilID = "";
            Province = "";
            SoilCode = "";
            Modifier = "";
            Profile = "";
            SoilName = "";
            Kind = "";
            WaterTBL = "";
            RootRestri = "";
            RestrType = "";
            Drainage = "";
            PMTex1 = "";
            PMTex2 = "";
            PMTex3 = "";
            PMChem1 = "";
            PMChem2 = "";
            PMChem3 = "";
            MDep1 = "";
            MDep2 = "";
            MDep3 = "";
            Order2 = "";
            GGroup2 = "";
            SGroup2 = "";
            Order3 = "";
            GGroup3 = "";
            SGroup3 = "";
            // The empty braces add no items, so this is an empty list, the same as the constructor
            // alone.
            Layers = new List<SoilSurvey_SoilLayer_Obj_V1>() { };
        }
    }
}
