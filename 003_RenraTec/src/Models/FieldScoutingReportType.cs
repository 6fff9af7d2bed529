/*
 * Scouting report layouts; OriginalWithMap is 0 and so is the default.
 */
namespace RenraTec.Models
{
    public enum FieldScoutingReportType
    {
        OriginalWithMap,
        WithoutMap,
        ByField
    }
}
