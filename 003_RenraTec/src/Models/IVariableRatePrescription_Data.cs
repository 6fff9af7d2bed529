/*
 * Declares report data that carries a version string and can turn itself into JSON.
 */
using RenraTec;

namespace RenraTec.Models
{
    public interface IVariableRatePrescription_Data
    {
        string      ReportDataVersion   { get; set;}

        string      ToJson              ();
    }
}
