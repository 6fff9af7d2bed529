/*
 * Reports the device's local time zone ID as .NET gives it.
 */
using BelroVan;

namespace CropPro_Android.Helper
{
  public  class CRTimeZone_Manager : ICRTimeZone_Manager
    {

        public string DeviceTimeZone()
        {
            return System.TimeZoneInfo.Local.Id;
        }
    }
}
