/*
 * Checks IANA-to-Windows conversion for three zones using the project's CRTest attributes and
 * CRAssert. Each assertion carries a tag that names the failing case.
 */
using BelroVan;

namespace BelroVan
{
    [CRTestFixture]
    public class TimeZoneHelper_UnitTest
    {
        public TimeZoneHelper_UnitTest()
        {
        }

        [CRTest]
        public void TimeZoneHelper_UnitTest1()
        {
            // The extension method is called here as an ordinary static method.
            WindowsTZID windowsTZID1 = TimeZoneHelper.WindowsTZID(new TZID("America/Los_Angeles"));
            CRAssert.AreEqual("Pacific Standard Time", windowsTZID1.ID, "Tzid1");

            WindowsTZID windowsTZID2 = TimeZoneHelper.WindowsTZID(new TZID("America/Regina"));
            CRAssert.AreEqual("Canada Central Standard Time", windowsTZID2.ID, "Tzid2");

            WindowsTZID windowsTZID3 = TimeZoneHelper.WindowsTZID(new TZID("America/Vancouver"));
            // The time-zone data now gives British Columbia a Windows zone of its own.
            CRAssert.AreEqual("British Columbia Standard Time", windowsTZID3.ID, "Tzid3");
        }
    }
}
