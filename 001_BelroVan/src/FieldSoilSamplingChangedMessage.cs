using System;

namespace BelroVan
{
    /// <summary>
    /// Message type indicating that soil sampling data of a field has changed.
    /// </summary>
    public class FieldSoilSamplingChangedMessage
    {
        public String FieldID;

        public FieldSoilSamplingChangedMessage()
        {
            // An all-zero Guid string stands for no field, matching the check used for GPS
            // locations.
            FieldID = default(Guid).ToString();
        }

    }
}
