/*
 * Maps zone grid unit choices to display strings and file-name stems, and defines small holder
 * types for zone values and unit settings. The string overloads search a list of unit details for
 * an entry whose label matches the given text exactly.
 */
using System;
using System.ComponentModel;

namespace RenraTec.ZoneModel
{
    public class ZoneModel
    {
        /// <summary>
        /// Each handled enum value has a fixed string; any value without a branch throws.
        /// </summary>
        public static string GetStringUnitsOfTypeOfZoneGrid(TypeOfZoneGrid t)
        {
            if (t == TypeOfZoneGrid.mmPerHr)
            {
                return ("mm/hr");
            }
            else if (t == TypeOfZoneGrid.nounits)
            {
                return "nounits";
            }
            else if (t == TypeOfZoneGrid.chooseunits)
            {
                return "Choose Units";
            }
            else if (t == TypeOfZoneGrid.percent)
            {
                return ("%");
            }
            else if (t == TypeOfZoneGrid.percentByVolume)
            {
                return ("%Vol");
            }
            else if (t == TypeOfZoneGrid.undefined)
            {
                return "undefined";
            }
            else if (t == TypeOfZoneGrid.zone)
            {
                return "zone";
            }
            throw new Exception("There isn't a string representation for the unit TypeOfZoneGrid type enumeration " + t.ToString());
        }

        public static string GetStringUnitsOfTypeOfZoneGrid(BindingList<ZoneUnitPrecisionColorType> AllUnitDetails, string t)
        {
            // The placeholder text is matched ignoring case and returned in lower case, before any
            // list lookup.
            if (t.ToString().ToLower() == "choose units") { return "choose units"; }
            foreach (ZoneUnitPrecisionColorType z in AllUnitDetails)
            {
                // Labels are built as fullName + " (" + shortRepresentation + ")", so fullName
                // Rainfall with mm/hr matches only the exact, case-sensitive text Rainfall
                // (mm/hr); the first match wins.
                if ((z.fullName + " (" + z.unit.shortRepresentation + ")") == t)
                {
                    return (z.unit.shortRepresentation);
                }
            }
            throw new Exception("There isn't a string representation for the unit string type enumeration " + t.ToString());
        }

        public static string GetFilenameOfTypeOfZoneGrid(BindingList<ZoneUnitPrecisionColorType> AllUnitDetails, string t)
        {
            // The placeholder maps to UNKNOWN here rather than to a name.
            if (t.ToString().ToLower() == "choose units") { return "UNKNOWN"; }
            foreach (ZoneUnitPrecisionColorType z in AllUnitDetails)
            {
                if ((z.fullName + " (" + z.unit.shortRepresentation + ")") == t)
                {
                    string ss = z.shortName;
                    // Spaces become underscores, so a short name Soil Water yields Soil_Water; a
                    // null short name is returned as null.
                    ss = ss?.Replace(" ", "_");

                    return ss;
                }
            }
            throw new Exception("There isn't a string representation for the unit string type enumeration " + t.ToString());
        }


    }

    public class ZoneMapDataPoints
    {
        public double zoneID;
        public double zoneValue;

        public ZoneMapDataPoints()
        {
            // A new point starts with zone ID and value both 1.
            zoneID = 1;
            zoneValue = 1;
        }
        /// <summary>
        /// Always reports true; no limits are checked.
        /// </summary>
        public bool CheckParametersForThisZoneAreWithinLimits()
        {
            return true;
        }
    }

    public class ZoneUnitPrecisionColorType
    {
        public string shortName;
        public string fullName;
        public Units unit;
        public int decimalPrecision;
        public GridColorType colorType;
    }
    public class Units
    {
        public string fullName;
        public string shortName;
        public string shortRepresentation;
    }
}
