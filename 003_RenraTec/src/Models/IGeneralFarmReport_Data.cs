/*
 * Report data that carries its own version string and serializes itself to JSON.
 */
namespace RenraTec.Models
{
    public interface IGeneralFarmReport_Data
    {
        string ReportDataVersion { get; set; }
        string ToJson();
    }
}
