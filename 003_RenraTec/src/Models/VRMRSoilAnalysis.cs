/*
 * Carries one soil test result for a prescription as plain text fields, serialized opt-in so every
 * marked property is written to JSON. Nothing here parses or checks the values; numbers, dates and
 * texture all stay strings.
 */
using Newtonsoft.Json;

namespace RenraTec.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public class VRMRSoilAnalysis
    {
        [JsonProperty] public string FieldArea { get; set; }
        [JsonProperty] public string PercentOfField { get; set; }
        [JsonProperty] public string[] NYears { get; set; }
        [JsonProperty] public string[] N { get; set; }
        [JsonProperty] public string OMPercent { get; set; }
        [JsonProperty] public string pH { get; set; }
        [JsonProperty] public string P { get; set; }
        [JsonProperty] public string K { get; set; }
        [JsonProperty] public string S { get; set; }
        [JsonProperty] public string Cl { get; set; }
        [JsonProperty] public string Zn { get; set; }
        [JsonProperty] public string Cu { get; set; }
        [JsonProperty] public string B { get; set; }
        [JsonProperty] public string Texture { get; set; }
        [JsonProperty] public string Salinity { get; set; }
        [JsonProperty] public string EffectiveDate { get; set; }

        /// <summary>
        /// Every string starts empty and both N arrays get three empty entries, so a freshly built
        /// object serializes without nulls and indices 0 to 2 are readable.
        /// </summary>
        public VRMRSoilAnalysis()
        {
            FieldArea = "";
            PercentOfField = "";
            NYears = new string[3];
            N = new string[3];
            for( int i = 0; i < 3; i++ )
            {
                NYears[i] = "";
                N[i] = "";
            }
            OMPercent = "";
            pH = "";
            P = "";
            K = "";
            S = "";
            Cl = "";
            Zn = "";
            Cu = "";
            B = "";
            Texture = "";
            Salinity = "";
            EffectiveDate = "";
        }
    }
}
