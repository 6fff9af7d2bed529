/*
 * Lists three soil test report kinds with fixed values zero to two.
 */
namespace RenraTec.Reports
{
    public enum SoilTestReportType
    {
        Agvise = 0,
        AandL = 1,
        Custom = 2
    }
}
