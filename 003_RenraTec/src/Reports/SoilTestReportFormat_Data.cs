namespace RenraTec.Reports
{
    // object that implementd this interface can be used to
    // created SoilTestReport objects
    public interface SoilTestReportFormat_Data
    {
        // needed to modify export logic if older format
        string FormatVersion { get; set; }

        // make a copy of a SoilTestFormat_DataV2 or later object as json
        string ToJson();
    }
}
