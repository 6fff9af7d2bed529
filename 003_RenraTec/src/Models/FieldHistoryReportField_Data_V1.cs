using System;
using Newtonsoft.Json;

namespace RenraTec.Models
{
    /// <summary>
    /// Version "1.0.0.0" of a field history report's stored data: the weed rating and the field
    /// map image.
    /// </summary>
    public class FieldHistoryReportField_Data_V1 : IFieldHistoryReportField_Data
    {
        public string ReportDataVersion { get; set; } = "1.0.0.0";
        public string WeedRating { get; set; } = "";
        public Guid FieldMapFileReferenceID { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public static class FieldHistoryReportField_Data_V1_Manager
    {
        /// <summary>
        /// JSON that cannot be read gives an empty V1 object.
        /// </summary>
        public static FieldHistoryReportField_Data_V1 FromJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<FieldHistoryReportField_Data_V1>(json) ?? new FieldHistoryReportField_Data_V1();
            }
            catch (Exception)
            {
                return new FieldHistoryReportField_Data_V1();
            }
        }
    }
}
