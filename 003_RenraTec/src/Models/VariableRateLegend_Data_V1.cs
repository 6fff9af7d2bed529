/*
 * Describes the color and label of each zone in a variable-rate legend and converts the legend to
 * and from JSON. LegendName picks the mode. One of the built-in "Standard N Zone" or "Imagery 10
 * Zone" names gives a fixed zone count, a fixed palette and 1-based zone labels. Any other name
 * uses the zoneColors and zoneNames arrays and NumberOfZones. Setting a color or name through the
 * setters switches a built-in legend to "Custom", so the stored arrays take effect. Load accepts
 * either a bare built-in name or JSON text, and ToString writes JSON that Load reads back.
 */
using RenraTec.Helper;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Globalization;

namespace RenraTec.Models
{
    /// <summary>
    /// With opt-in serialization only members marked JsonProperty are written, so the private
    /// arrays travel only through the ZoneColors and ZoneNames properties.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VariableRateLegend_Data_V1
    {
        private const string standard10ZoneName = "Standard 10 Zone";
        private const string standard9ZoneName = "Standard 9 Zone";
        private const string standard8ZoneName = "Standard 8 Zone";
        private const string standard7ZoneName = "Standard 7 Zone";
        private const string standard6ZoneName = "Standard 6 Zone";
        private const string standard5ZoneName = "Standard 5 Zone";
        private const string standard4ZoneName = "Standard 4 Zone";
        private const string standard3ZoneName = "Standard 3 Zone";
        private const string standard2ZoneName = "Standard 2 Zone";
        private const string standard1ZoneName = "Standard 1 Zone";
        private const string imagery10ZoneName = "Imagery 10 Zone";

        [JsonProperty]
        public string LegendName { get; set; }
        /// <summary>
        /// When the JSON has no NumberOfZones entry, Populate fills in 10 from DefaultValue instead
        /// of leaving 0.
        /// </summary>
        [DefaultValue(10)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public int NumberOfZones { get; set; }

        [JsonProperty]
        public string[] ZoneColors { get { return zoneColors; } set { zoneColors = value;  } }
        [JsonProperty]
        public string[] ZoneNames { get { return zoneNames; } set { zoneNames = value;  } }

        private string[] zoneColors = new string[] { };
        private string[] zoneNames = new string[] { };

        /// <summary>
        /// A new legend is the built-in ten-zone standard legend with empty custom arrays.
        /// </summary>
        public VariableRateLegend_Data_V1()
        {
            LegendName = standard10ZoneName;
            NumberOfZones = 10;
        }

        /// <summary>
        /// Newtonsoft finds ShouldSerialize methods by name. These two leave ZoneColors and
        /// ZoneNames out of the JSON when the arrays are empty, so built-in legends serialize
        /// without them.
        /// </summary>
        public bool ShouldSerializeZoneColors()
        {
            return (zoneColors.Length > 0);
        }

        public bool ShouldSerializeZoneNames()
        {
            return (zoneNames.Length > 0);
        }



        /// <summary>
        /// Only changes the stored count; GetNumberOfZones ignores it while LegendName is a
        /// built-in name.
        /// </summary>
        public void SetNumberOfZones(int numZones)
        {
            NumberOfZones = numZones;
        }

        /// <summary>
        /// Built-in names fix the count and override NumberOfZones. For example, a legend named
        /// "Standard 4 Zone" returns 4 even if NumberOfZones is 10.
        /// </summary>
        public int GetNumberOfZones()
        {
            if (LegendName == standard10ZoneName) return 10;
            if (LegendName == standard9ZoneName) return 9;
            if (LegendName == standard8ZoneName) return 8;
            if (LegendName == standard7ZoneName) return 7;
            if (LegendName == standard6ZoneName) return 6;
            if (LegendName == standard5ZoneName) return 5;
            if (LegendName == standard4ZoneName) return 4;
            if (LegendName == standard3ZoneName) return 3;
            if (LegendName == standard2ZoneName) return 2;
            if (LegendName == standard1ZoneName) return 1;
            if (LegendName == imagery10ZoneName) return 10;

            return NumberOfZones;
        }

        /// <summary>
        /// Built-in names use their own palette and ignore zoneColors. Otherwise, a zone up to the
        /// last index of zoneColors is read, with negative zones clamped to index 0, and an empty
        /// entry or a zone past the end gives "#FFFFFF". Trace: with zoneColors of length 3, zone 5
        /// gives "#FFFFFF" and zone -1 reads entry 0.
        /// </summary>
        public string GetZoneColor(int zone)
        {
            if (LegendName == standard10ZoneName) return GetStandardZoneColor(10, zone);
            if (LegendName == standard9ZoneName) return GetStandardZoneColor(9, zone);
            if (LegendName == standard8ZoneName) return GetStandardZoneColor(8, zone);
            if (LegendName == standard7ZoneName) return GetStandardZoneColor(7, zone);
            if (LegendName == standard6ZoneName) return GetStandardZoneColor(6, zone);
            if (LegendName == standard5ZoneName) return GetStandardZoneColor(5, zone);
            if (LegendName == standard4ZoneName) return GetStandardZoneColor(4, zone);
            if (LegendName == standard3ZoneName) return GetStandardZoneColor(3, zone);
            if (LegendName == standard2ZoneName) return GetStandardZoneColor(2, zone);
            if (LegendName == standard1ZoneName) return GetStandardZoneColor(1, zone);
            if (LegendName == imagery10ZoneName) return GetImageryZoneColor(10, zone);

            if ((zoneColors.Length > 0) && (zone <= zoneColors.Length - 1))
            {
                int zonenum = IntHelper.Clamp(zone, 0, zoneColors.Length - 1);
                string col = zoneColors[zonenum];
                if (col != "")
                {
                    return col;
                }
            }
            return "#FFFFFF";
        }

        /// <summary>
        /// Any name starting with "Standard" or "Imagery" counts as built-in here and is replaced
        /// by "Custom". The built-in palette is not copied into the arrays, so zones not set
        /// afterwards read as "#FFFFFF".
        /// </summary>
        private void EnsureNameIsCustom()
        {
            if (LegendName.StartsWith("Standard") || LegendName.StartsWith("Imagery"))
            {
                LegendName = "Custom";
            }
        }

        /// <summary>
        /// Grows the array to hold index zone and fills the new slots with "", so GetZoneColor
        /// treats them as unset. Example: starting from an empty array, SetZoneColor(3, c) leaves
        /// four entries, the first three "". EnsureNameIsCustom must run first, or a built-in name
        /// would keep hiding the stored color.
        /// </summary>
        public void SetZoneColor(int zone, string color)
        {
            EnsureNameIsCustom();

            if (zoneColors.Length < zone + 1)
            {
                Array.Resize(ref zoneColors, zone + 1);
                for (int ii = 0; ii < zoneColors.Length; ++ii)
                {
                    if (zoneColors[ii] == null)
                    {
                        zoneColors[ii] = "";
                    }
                }
            }

            zoneColors[zone] = color;
        }

        /// <summary>
        /// Built-in legends always label zones 1-based from the index, so zone 0 is "1". Custom
        /// legends use zoneNames where the index is in range, returning even an empty stored name,
        /// and fall back to the 1-based number elsewhere.
        /// </summary>
        public string GetZoneName(int zone)
        {

            if (LegendName == standard10ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard9ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard8ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard7ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard6ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard5ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard4ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard3ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard2ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == standard1ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);
            if (LegendName == imagery10ZoneName) return (zone + 1).ToString(CultureInfo.InvariantCulture);

                if ((zone >= 0) && (zone <= (zoneNames.Length - 1)))
            {
                return zoneNames[zone];
            }

            return (zone + 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Works like SetZoneColor: renames a built-in legend to "Custom", grows the array with ""
        /// slots, then stores the name.
        /// </summary>
        public void SetZoneName(int zone, string zonename)
        {
            EnsureNameIsCustom();

            if (zoneNames.Length < zone + 1)
            {
                Array.Resize(ref zoneNames, zone + 1);
                for (int ii = 0; ii < zoneNames.Length; ++ii)
                {
                    if (zoneNames[ii] == null)
                    {
                        zoneNames[ii] = "";
                    }
                }
            }

            zoneNames[zone] = zonename;
        }

        /// <summary>
        /// Picks a palette whose length equals numzones for counts 1 to 9, and the ten-entry
        /// palette for 10 or any other count. The zone is clamped to 0..9 and then checked against
        /// the palette length. Trace: numzones 4, zone 6 stays 6 after clamping, which is past the
        /// four entries, so it gives "#FFFFFF"; numzones 10, zone 12 clamps to 9 and gives the last
        /// entry.
        /// </summary>
        private string GetStandardZoneColor(int numzones, int zone)
        {
            string[] cols = new string[10] { "#E93600",
                "#F46900",
                "#FBA102",
                "#FAE003",
                "#FEFF00",
                "#B0E205",
                "#76C305",
                "#51BA00",
                "#2B9608",
                "#017E08" };

            switch (numzones)
            {
                case 1:
                    {
                        cols = new string[1]{
                            "#EC3400"};
                        break;
                    }
                case 2:
                    {
                        cols = new string[2]{
                            "#EC3400",
                            "#B0E300"};
                        break;
                    }
                case 3:
                    {
                        cols = new string[3]{
                            "#EC3400",
                            "#FCE000",
                            "#B0E300"};
                        break;
                    }
                case 4:
                    {
                        cols = new string[4]{
                            "#EC3400",
                            "#F9C200",
                            "#B0E300",
                            "#239C00"};
                        break;
                    }
                case 5:
                    {
                        cols = new string[5]{
                            "#EC3400",
                            "#F7A400",
                            "#FFFF00",
                            "#6EC700",
                            "#239C00"};
                        break;
                    }
                case 6:
                    {
                        cols = new string[6]{
                            "#EC3400",
                            "#F48700",
                            "#FCE000",
                            "#B0E300",
                            "#52B800",
                            "#108E00"};
                        break;
                    }
                case 7:
                    {
                        cols = new string[7]{
                            "#EC3400",
                            "#F16B00",
                            "#F9C200",
                            "#FFFF00",
                            "#8ED500",
                            "#39AA00",
                            "#008000"};
                        break;
                    }
                case 8:
                    {
                        cols = new string[8]{
                            "#EC3400",
                            "#F16B00",
                            "#F9C200",
                            "#FFFF00",
                            "#B0E300",
                            "#6EC700",
                            "#239C00",
                            "#008000"};
                        break;
                    }
                case 9:
                    {
                        cols = new string[9]{
                            "#EC3400",
                            "#F16B00",
                            "#F7A400",
                            "#FCE000",
                            "#FFFF00",
                            "#8ED500",
                            "#52B800",
                            "#239C00",
                            "#008000"};
                        break;
                    }

                default:
                    {
                        cols = new string[10] { "#E93600",
                            "#F46900",
                            "#FBA102",
                            "#FAE003",
                            "#FEFF00",
                            "#B0E205",
                            "#76C305",
                            "#51BA00",
                            "#2B9608",
                            "#017E08" };
                        break;
                    }
            }

            int zonenum = IntHelper.Clamp(zone, 0, 9);
            if (zonenum < cols.Length)
            {
                return cols[zonenum];
            }

            return "#FFFFFF";
        }

        /// <summary>
        /// Uses a single ten-entry palette. The zone is clamped to 0..9, so every zone maps to an
        /// entry, and values past 9 take the last one.
        /// </summary>
        private string GetImageryZoneColor(int numzones, int zone)
        {
            string[] colors = new string[] { "#151973", "#2E319B", "#6B68F3", "#8D8AF1", "#D8D9FF", "#D6D2E0",  "#CEC5BE",  "#BBA97A",  "#AD9764",  "#846E34"};
            int zonenum = IntHelper.Clamp(zone, 0, 9);
            if(zonenum < colors.Length)
            {
                return colors[zonenum];
            }
            return "#FFFFFF";
        }

        /// <summary>
        /// An empty string or the ten-zone standard name gives a default legend. Any other built-in
        /// name gives a default legend renamed to that name. Anything else is parsed as JSON, and a
        /// parse failure returns a default legend instead of throwing. Members missing from the
        /// JSON keep their constructor defaults.
        /// </summary>
        public static VariableRateLegend_Data_V1 Load(string data)
        {
            VariableRateLegend_Data_V1 ret = null;

            if(data == "")
            {
                ret = new VariableRateLegend_Data_V1();
            }
            else if(data == standard10ZoneName)
            {
                ret = new VariableRateLegend_Data_V1();
            }
            else if(
                (data == standard1ZoneName) 
                || (data == standard2ZoneName)
                || (data == standard3ZoneName)
                || (data == standard4ZoneName)
                || (data == standard5ZoneName)
                || (data == standard6ZoneName)
                || (data == standard7ZoneName)
                || (data == standard8ZoneName)
                || (data == standard9ZoneName)
                || (data == imagery10ZoneName)
                )
            {
                ret = new VariableRateLegend_Data_V1();
                ret.LegendName = data;
            }
            else
            {
                try
                {
                    ret = JsonConvert.DeserializeObject<VariableRateLegend_Data_V1>(data);
                }
                catch
                {
                    ret = new VariableRateLegend_Data_V1();
                }
            }
            return ret;
        }

        /// <summary>
        /// The text written here is the JSON form that Load parses back.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
