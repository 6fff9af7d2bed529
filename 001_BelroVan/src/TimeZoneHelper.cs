/*
 * Converts time-zone IDs between the Windows and IANA forms through extension methods that use
 * TimeZoneConverter's TZConvert. Each form of ID is wrapped in its own small class, so the
 * argument type decides which overload runs. Abbreviation lookup reads TimeZoneMap, a list that is
 * created on first use. Within this class the list is only ever created empty, so that lookup
 * returns a WindowsTZID whose ID is "".
 */
using System;
using System.Collections.Generic;
using BelroVan;
using System.Linq;
using TimeZoneConverter;

namespace BelroVan
{
    public static class TimeZoneHelper
    {
        static List<TimeZoneMapItem> _TimeZoneMap;
        static List<TimeZoneMapItem> TimeZoneMap
        {
            get
            {
                // The list is created on first access.
                if (_TimeZoneMap == null)
                {
                    _TimeZoneMap = new List<TimeZoneMapItem>();
                }

                return _TimeZoneMap;
            }
        }

        public static TZID TZID(this WindowsTZID windowsTZID)
        {
            TZID tZID = new TZID(); 
            // Maps a Windows ID to IANA, for example "Pacific Standard Time" to
            // "America/Los_Angeles".
            tZID.ID = TimeZoneConverter.TZConvert.WindowsToIana(windowsTZID.ID);
            return tZID;
        }

        public static WindowsTZID WindowsTZID (this TZID TZID)
        {
            WindowsTZID w = new WindowsTZID();
            // Maps an IANA ID to Windows, for example "America/Regina" to "Canada Central Standard
            // Time", as the unit test checks.
            w.ID = TimeZoneConverter.TZConvert.IanaToWindows(TZID.ID);  
            return w;
        }

        public static WindowsTZID WindowsTZID(this TZIDAbrev TZIDAbrev)
        {
            WindowsTZID windowsTZID = new WindowsTZID();
            // Matching is exact and case-sensitive. If several entries share an abbreviation, the
            // first one wins.
            List<TimeZoneMapItem> timeZoneMapItems = TimeZoneMap.Where(s => s.TZIDAbrev == TZIDAbrev.ID).ToList();
            if (timeZoneMapItems != null && timeZoneMapItems.Count() > 0)
            {
                windowsTZID = new WindowsTZID(timeZoneMapItems[0].WindowsTZID);
            }
            // When nothing matches, the default-constructed object is returned, whose ID is "".
            return windowsTZID;
        }
    }

    /// <summary>
    /// ex (WINDOWS_TIMEZONE_NAME_Hawaiian, WINDOWS_TIMEZONE_ID_Hawaiian, Friendly_Name_Eastern_Standard_Time)
    /// </summary>
    public class WindowsTZID
    {
        /// <summary>
        /// Holds a single string ID that defaults to "". TZID and TZIDAbrev follow the same
        /// pattern.
        /// </summary>
        string _ID = "";
        public WindowsTZID()
        {
            _ID = "";
        }

        public WindowsTZID(string id)
        {
            _ID = id;
        }

        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
    }
    /// <summary>
    /// IANA timezone
    /// ex (GlobalRes.TZID_RegionalCanadaTornoto)  EST & EDT
    /// </summary>
    public class TZID
    {
        string _ID = "";
        public TZID()
        {
            _ID = "";
        }

        public TZID(string id)
        {
            _ID = id;
        }

        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
    }
    /// <summary>
    /// Abrev is only used to seed the TimeZoneMap which is a string match. It is not a reliable way
    /// to identify a timezones as it; 
    /// 1. Greatly simplifies the geographic complexity of daylight savings
    /// 2. Numerous abrv are ambiguous.
    /// Use TZID instead
    /// </summary>
    public class TZIDAbrev
    {
        string _ID = "";
        public TZIDAbrev()
        {
            _ID = "";
        }

        public TZIDAbrev(string id)
        {
            _ID = id;
        }

        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
    }

    /// <summary>
    /// Each entry links one Windows ID, one IANA ID and one abbreviation.
    /// </summary>
    class TimeZoneMapItem
    {
        public string WindowsTZID { get; set; }
        public string TZID { get; set; }
        public string TZIDAbrev { get; set; }

        public TimeZoneMapItem(string windowsTZID, string tZID, string tZIDAbrev)
        {
            WindowsTZID = windowsTZID;
            TZID = tZID;
            TZIDAbrev = tZIDAbrev;
        }
    }
}
